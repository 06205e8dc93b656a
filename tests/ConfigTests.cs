/*
 * Tests the configuration loader: each case writes XML to a temporary file with
 * Samples.WriteConfig and builds a Config from that path. The cases check that the root flags and
 * the Triad elements are read, that a missing path fails with ConfigurationFileNotFoundException,
 * and that Serialize output, written to a new file, loads back with the same values.
 */
using System.IO;
using NMvp.Configuration;
using NMvp.Exceptions;
using Xunit;

namespace NMvp.Tests
{
    public class ConfigTests
    {
        [Fact]
        public void LoadsFlagsAndTriads()
        {
            Config config = new Config(Samples.WriteConfig(Samples.TwoTriads));

            Assert.True(config.PresentersMustOverrideInit);
            Assert.True(config.OnlyProcessCurrentCathegory);
            // The sample root sets only the init and cathegory flags, so the load flag is expected
            // to fall back to false.
            Assert.False(config.PresentersMustOverrideLoad);
            Assert.Equal(2, config.PresenterViewItems.Length);
            Assert.Equal("NMvp.Tests.IOrderView, NMvp.Tests", config.PresenterViewItems[0].Contract);
            Assert.Equal("NMvp.Tests.OrderView, NMvp.Tests", config.PresenterViewItems[0].View);
            Assert.Equal("NMvp.Tests.CustomerPresenter, NMvp.Tests", config.PresenterViewItems[1].Presenter);
            // The second Triad has no view attribute, so View stays null and that view must be
            // supplied pre-instantiated.
            Assert.Null(config.PresenterViewItems[1].View);
        }

        [Fact]
        public void MissingFileThrows()
        {
            // The file name is assumed not to exist in the temporary folder.
            Assert.Throws<ConfigurationFileNotFoundException>(() => new Config(Path.Combine(Path.GetTempPath(), "no-such-nmvp.config")));
        }

        [Fact]
        public void SerializedConfigLoadsBack()
        {
            Config config = new Config(Samples.WriteConfig(Samples.TwoTriads));
            // This flag is absent from the sample, so the round trip shows that Serialize writes
            // values changed after loading, not only the ones read from the file.
            config.PresentersMustOverrideSave = true;

            Config back = new Config(Samples.WriteConfig(config.Serialize()));

            Assert.True(back.PresentersMustOverrideInit);
            Assert.True(back.PresentersMustOverrideSave);
            Assert.False(back.PresentersMustOverrideLoad);
            Assert.Equal(2, back.PresenterViewItems.Length);
            Assert.Equal(config.PresenterViewItems[0].View, back.PresenterViewItems[0].View);
            Assert.Equal(config.PresenterViewItems[1].Presenter, back.PresenterViewItems[1].Presenter);
        }
    }
}
