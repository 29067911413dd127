/*
 * Checks the requests built by RwsRequestMetaFactory: the journey logon's method, URL, auth type
 * and JSON body, and the Base64 authorization token for each logon method.
 */
using System.Linq;
using Elnobex.RequestMeta.Core;
using Elnobex.TMCRWSRequestMeta;
using Elnobex.TMCRWSRequestMeta.Core;
using Elnobex.TMCRWSRequestMeta.Core.RequestObjects;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Elnobex.Tests.Base
{
    public class RwsRequestMetaTests
    {
        [Fact]
        public void JourneyLogonRequestHasMethodUrlAuthAndBody()
        {
            var factory = new RwsRequestMetaFactory("http://127.0.0.1:5080", "rws");

            var meta = factory.CreateMultiJourneyLogonForDriverIdRequestMeta(new JourneyLogon
            {
                DriverId = "D 7",
                TractorId = "T1",
                TrailerId = "TR9",
                CurrentJourneyId = 12,
                ExistingJourneyIds = new[] { 3, 4 }
            });

            Assert.Equal(Method.Post, meta.Method);
            // The driver id "D 7" is escaped to D%207 in the path, which follows the base URL and
            // the "rws" segment.
            Assert.Equal("http://127.0.0.1:5080/rws/driver/D%207/journeys/MDT/LoggedOnMDT", meta.Url);
            Assert.Equal(AuthType.RwsLogon, meta.AuthType);
            // The body's field names differ from JourneyLogon's: TractorId goes into a nested
            // tractor.ID, and the journey ids go into currentJourneyID and existingJourneyIDs.
            var body = JObject.Parse(meta.Content.ReadAsStringAsync().Result);
            Assert.Equal(12, (int)body["currentJourneyID"]);
            Assert.Equal("T1", (string)body["tractor"]["ID"]);
            Assert.Equal("TR9", (string)body["trailerId"]);
            Assert.Equal(new[] { 3, 4 }, body["existingJourneyIDs"].Select(t => (int)t));
        }

        /// <summary>
        /// The token decodes to "user:password". A PIN fills only the left half and drops the
        /// password, a card fills only the right half, and a driver id fills both.
        /// </summary>
        [Theory]
        [InlineData(LogonMethod.DriverPin, "1234", "x", "1234:")]
        [InlineData(LogonMethod.DriverCard, "C1", null, ":C1")]
        [InlineData(LogonMethod.DriverId, "D7", "pw", "D7:pw")]
        public void AuthorizationTokenPutsTheCredentialInTheRightHalf(LogonMethod method, string user, string password, string expected)
        {
            var token = new RwsRequestMetaFactory("u", "s").GetAuthorizationToken(method, user, password);

            Assert.Equal(expected, System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(token)));
        }
    }
}
