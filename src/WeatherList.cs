/*
 * Stores 30 daily weather codes, either drawn randomly as 1 to 3 or copied from an array, and
 * exposes them through enumeration and an indexer.
 */
using System;
using System.Collections.Generic;


namespace SeaPort
{
    public class WeatherList:IEnumerable<int>
    {
        public List<int> WeatherinMonth;

        Random rnd = new Random(); // Для рандома списка погоды


        //По умолчанию рандомный список
        public WeatherList()
        {
            WeatherinMonth = new List<int>();
            for (int i = 0; i < 30; i++)
            {
                WeatherinMonth.Add(rnd.Next(1, 4));
            }
        }


        /// <summary>
        /// Copies only the first 30 elements. A shorter array throws IndexOutOfRangeException.
        /// </summary>
        public WeatherList(int[] weatherlist)
        {
            WeatherinMonth = new List<int>();
            for (int i = 0; i < 30; i++)
            {
                WeatherinMonth.Add(weatherlist[i]);
            }
        }


        //Дополнение для List<int>
        public IEnumerator<int> GetEnumerator()
        {
            return WeatherinMonth.GetEnumerator();
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return WeatherinMonth.GetEnumerator();
        }
        /// <summary>
        /// Reads and writes go straight to WeatherinMonth, so the valid indices are 0 to 29.
        /// </summary>
        public int this[int index]
        {
            get { return WeatherinMonth[index]; }
            set { WeatherinMonth[index] = value; }
        }

    }
}
