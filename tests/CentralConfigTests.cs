using EvdeVex.Common.Models.CentralConfig;
using EvdeVex.Common.Utilitys;
using Xunit;

namespace Tests
{
    public class CentralConfigTests
    {
        [Fact]
        public void SliderCodeIsPrefixValueSuffixInDecimalOrWholeHexBytes()
        {
            Assert.Equal("VOL50;", CentralCommandHelper.SliderValueToCode("VOL", ";", 50, (int)CommandType.StringType));
            Assert.Equal("AA0132FF", CentralCommandHelper.SliderValueToCode("AA01", "FF", 50, (int)CommandType.Hexadecimal));
            Assert.Equal("AA012CFF", CentralCommandHelper.SliderValueToCode("AA", "FF", 300, (int)CommandType.Hexadecimal));
        }

        [Fact]
        public void MatrixCodePutsInputBeforeInfixAndOutputAfterIt()
        {
            Assert.Equal("2V3.", CentralCommandHelper.MatrixCommandToCode(null, "V", ".", 2, 3, (int)CommandType.StringType));
            Assert.Equal("BB0A01EE", CentralCommandHelper.MatrixCommandToCode("BB", "", "EE", 10, 1, (int)CommandType.Hexadecimal));
        }
    }
}
