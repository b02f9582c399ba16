/*
 * Checks that WeatherList yields exactly thirty codes, either taken from an array or generated in
 * the range 1 to 3.
 */
using System;
using System.Linq;
using Xunit;

namespace SeaPort.Tests
{
    public class WeatherListTests
    {
        [Fact]
        public void LoadedWeatherKeepsFirstThirtyCodesInOrder()
        {
            // The codes cycle through 1, 2, 3 over 31 entries, so the extra last code shows that
            // only the first thirty are kept.
            int[] codes = Enumerable.Range(0, 31).Select(i => i % 3 + 1).ToArray();
            var weather = new WeatherList(codes);
            Assert.Equal(codes.Take(30), weather);
        }

        [Fact]
        public void LoadedWeatherThrowsOnShorterArray()
        {
            // A 29-element array ends before the thirtieth index is read.
            Assert.Throws<IndexOutOfRangeException>(() => new WeatherList(new int[29]));
        }

        [Fact]
        public void RandomWeatherHoldsThirtyCodesFromOneToThree()
        {
            var weather = new WeatherList();
            Assert.Equal(30, weather.Count());
            Assert.All(weather, code => Assert.InRange(code, 1, 3));
        }
    }
}
