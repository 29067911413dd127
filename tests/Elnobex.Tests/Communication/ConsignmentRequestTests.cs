/*
 * Checks the list URL that ConsignmentApiRequestMetaFactory builds from a filter, and its refusal
 * of a date range that has only one end.
 */
using System;
using Elnobex.Mobile.Communication.Helpers;
using Elnobex.Mobile.Communication.MetaFactories;
using Elnobex.Mobile.Communication.RequestObjects;
using Elnobex.RequestMeta.Core;
using Xunit;

namespace Elnobex.Tests.Communication
{
    public class ConsignmentRequestTests
    {
        private static ConsignmentApiRequestMetaFactory Factory()
            => new ConsignmentApiRequestMetaFactory("http://127.0.0.1:5080/api", new DateTimeProvider(), new RequestMetaHelper());

        [Fact]
        public void WithoutDatesTheListCoversTheWholeOfTodayOnTheFirstPageOfTwenty()
        {
            // PageNumber 0 becomes pagenumber=1, a filter without dates covers today from 00:00:00
            // to 23:59:59, and the page count is 20.
            var meta = Factory().CreateGetConsignmentsRequestMeta(new ConsignmentRequestsFilter { Status = "Open", PageNumber = 0 });

            var today = DateTime.Today;
            Assert.Equal(Method.Get, meta.Method);
            Assert.Equal(AuthType.DefaultAuth, meta.AuthType);
            Assert.Equal($"http://127.0.0.1:5080/api/consignment/cc?from={today:yyyy-MM-dd}T00:00:00&to={today:yyyy-MM-dd}T23:59:59&pagenumber=1&pagecount=20&status=Open", meta.Url);
        }

        [Theory]
        [InlineData(true, "ToDate")]
        [InlineData(false, "FromDate")]
        public void OnlyOneDateIsRefusedNamingTheMissingOne(bool fromGiven, string missing)
        {
            var filter = new ConsignmentRequestsFilter();
            if (fromGiven)
                filter.FromDate = new DateTime(2020, 5, 1);
            else
                filter.ToDate = new DateTime(2020, 5, 1);

            // With only one of the two dates set, the factory throws ArgumentNullException whose
            // ParamName names the missing property.
            var error = Assert.Throws<ArgumentNullException>(() => Factory().CreateGetConsignmentsRequestMeta(filter));

            Assert.Equal(missing, error.ParamName);
        }
    }
}
