/*
 * Tests the static registries. Locator, keyed by interface type, and StringDictionary, keyed by
 * name, each return what was added, refuse a second add under the same key, refuse a null object,
 * and report absent keys after removal. StringResource answers a known key with its text and an
 * unknown key with the key in angle brackets.
 */
using System;
using Quasavel.RENTELIO.Common.StringResources;
using Xunit;

namespace Quasavel.RENTELIO.Common.Tests
{
    public class LocatorTests
    {
        private interface IService { }

        private class Service : IService { }

        [Fact]
        public void LocatorFindsWhatWasAddedUntilRemoved()
        {
            Service lService = new Service();
            Locator.Locator.Add<IService>(lService);

            Assert.Same(lService, Locator.Locator.Find<IService>());
            Assert.Throws<DuplicateObjectException>(() => Locator.Locator.Add<IService>(new Service()));
            Locator.Locator.Remove<IService>();
            Assert.Throws<ObjectNotFoundException>(() => Locator.Locator.Find<IService>());
            Assert.Throws<ObjectNotFoundException>(() => Locator.Locator.Remove<IService>());
            // Comes after the removal, when the key is free, so the refusal comes from the null
            // argument and not from a duplicate.
            Assert.Throws<ArgumentNullException>(() => Locator.Locator.Add<IService>(null));
        }

        [Fact]
        public void StringDictionaryFindsWhatWasAddedUntilRemoved()
        {
            StringResource lStrings = new StringResource(TestEnvironment.StringsBaseName, typeof(StringResource).Assembly);
            StringDictionary.Add("Extra", lStrings);

            Assert.Same(lStrings, StringDictionary.Find("Extra"));
            Assert.Throws<DuplicateObjectException>(() => StringDictionary.Add("Extra", lStrings));
            StringDictionary.Remove("Extra");
            Assert.Throws<ObjectNotFoundException>(() => StringDictionary.Find("Extra"));
            Assert.Throws<ObjectNotFoundException>(() => StringDictionary.Remove("Extra"));
            Assert.Throws<ArgumentNullException>(() => StringDictionary.Add("Extra", null));
        }

        [Fact]
        public void StringResourceAnswersTheTextOrTheKey()
        {
            TestEnvironment.Start();
            StringResource lStrings = StringDictionary.GetDefaultResource();

            Assert.Equal("Method Information", lStrings.GetStringWithStoredCulture("txtMethodInformation"));
            Assert.Equal("<txtNoSuchKey>", lStrings.GetStringWithStoredCulture("txtNoSuchKey"));
            Assert.Equal("<txtNoSuchKey>", lStrings.GetStringWithThreadCulture("txtNoSuchKey"));
            // An empty key throws ArgumentNullException instead of getting the angle-bracket
            // answer.
            Assert.Throws<ArgumentNullException>(() => lStrings.GetStringWithStoredCulture(""));
        }
    }
}
