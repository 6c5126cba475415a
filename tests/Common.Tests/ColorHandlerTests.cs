using System.Drawing;
using Common.Utilities.Handlers;
using Xunit;

namespace Common.Tests
{
    public class ColorHandlerTests
    {
        [Fact]
        public void ToleranceIsTheLargestDifferenceOfTheChannelsAndAlpha()
        {
            var reference = Color.FromArgb(255, 100, 150, 200);

            Assert.Equal(0, ColorHandler.ToleranceCalculation(Color.FromArgb(255, 100, 150, 200), reference, 255));
            Assert.Equal(30, ColorHandler.ToleranceCalculation(Color.FromArgb(255, 110, 120, 195), reference, 255));
            // A half transparent pixel of the same colour is as far off as its alpha.
            Assert.Equal(127, ColorHandler.ToleranceCalculation(Color.FromArgb(128, 100, 150, 200), reference, 128));
        }
    }
}
