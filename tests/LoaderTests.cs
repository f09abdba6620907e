/*
 * Checks Loader's typed reads. Each read returns its default when the key is absent, and LoadBool
 * reads ints written by PlayerPrefs.SetInt or Loader.SetBool, with 1 as true and 0 as false.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class LoaderTests
    {
        public LoaderTests()
        {
            // Each test first boots a game over its own new prefs file through Play.
            new Play();
        }

        [Fact]
        public void MissingKeysGiveTheDefaults()
        {
            Assert.True(Loader.LoadBool("NO_SUCH_KEY", true));
            Assert.Equal(-1, Loader.LoadInteger("NO_SUCH_KEY", -1));
            Assert.Equal(1f, Loader.LoadFloat("NO_SUCH_KEY", 1f));
            Assert.Equal("lab", Loader.LoadString("NO_SUCH_KEY", "lab"));
        }

        [Fact]
        public void BoolsReadTheIntsThatWritersStore()
        {
            PlayerPrefs.SetInt("ONE", 1);
            PlayerPrefs.SetInt("ZERO", 0);
            Loader.SetBool("SET", false);

            Assert.True(Loader.LoadBool("ONE", false));
            Assert.False(Loader.LoadBool("ZERO", true));
            Assert.False(Loader.LoadBool("SET", true));
        }
    }
}
