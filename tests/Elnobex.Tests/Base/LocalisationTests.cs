/*
 * Checks that Localise.SetLocale changes the culture a string resource extension looks up in the
 * resources registered under "tests" for LocalisationStrings, and that a text with no entry comes
 * back unchanged.
 */
using System.Globalization;
using Elnobex.Mobile.Localisation;
using Elnobex.Mobile.Localisation.Droid;
using Xunit;

namespace Elnobex.Tests.Base
{
    public class LocalisationStrings
    {
    }

    public class LocalisationTests
    {
        [Fact]
        public void SetLocaleChangesTheCultureThatStringsResolveIn()
        {
            var localise = new Localise();
            new LocalisationRegister().RegisterResource("tests", typeof(LocalisationStrings));
            var exit = new StringResourceExtension(localise) { ResourceKey = "tests", Text = "Exit" };

            localise.SetLocale(new CultureInfo("fr-FR"));
            Assert.Equal("Quitter", exit.ProvideValue(null));

            localise.SetLocale(new CultureInfo("en-GB"));
            Assert.Equal("Exit", exit.ProvideValue(null));
            Assert.Equal("Missing", new StringResourceExtension(localise) { ResourceKey = "tests", Text = "Missing" }.ProvideValue(null));
        }
    }
}
