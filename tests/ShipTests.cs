/*
 * Checks how Ship instances order themselves in a List sort, how ToString renders them, and that
 * DeepClone gives a separate copy. Each test builds its ships through NewShip.
 */
using System.Collections.Generic;
using Xunit;

namespace SeaPort.Tests
{
    public class ShipTests
    {
        /// <summary>
        /// Weight and parking days are fixed at 7 and 3, so the ToString expectations differ only
        /// in day, hour, name and cargo type.
        /// </summary>
        private static Ship NewShip(int day, int hour, string name, int type)
        {
            return new Ship { DayOfComing = day, TimeOfComing = hour, Name = name, Type = type, Weight = 7, ParkingDays = 3 };
        }

        // Случайное и загруженное расписание сортируются, а моделирование смотрит только на корабль под счётчиком.
        [Fact]
        public void SortOrdersScheduleByDayThenHour()
        {
            // The ships are ordered by day first, then by hour within a day. A at (1,3) comes
            // before B at (1,20), and C at (3,1) comes last despite its hour of 1. The negative
            // day -1 places Z first.
            var schedule = new List<Ship> { NewShip(3, 1, "C", 1), NewShip(1, 20, "B", 2), NewShip(-1, 5, "Z", 3), NewShip(1, 3, "A", 3) };
            schedule.Sort();
            Assert.Equal(new[] { "Z", "A", "B", "C" }, schedule.ConvertAll(s => s.Name));
        }

        [Theory]
        [InlineData(1, "Контейнеры")]
        [InlineData(2, "Жидкость")]
        [InlineData(3, "Сыпучий груз")]
        public void ToStringShowsCargoTypeName(int type, string typeName)
        {
            Assert.Equal("День прибытия: 2, Время прибытия: 5 часов, Имя корабля: Anna, Тип груза: " + typeName
                + ", Вес груза: 7 тысяч тонн, Количество дней стоянки: 3", NewShip(2, 5, "Anna", type).ToString());
        }

        // Просмотр расписания показывает копию, сделанную до запуска.
        [Fact]
        public void DeepCloneCopiesValuesAndStaysIndependent()
        {
            Ship ship = NewShip(4, 9, "Atlantic", 2);
            // UnloadDay is set to -1, away from its default, so the copy has to carry it over.
            ship.UnloadDay = -1;
            Ship copy = ship.DeepClone();
            Assert.NotSame(ship, copy);
            Assert.Equal(ship.ToString(), copy.ToString());
            Assert.Equal(-1, copy.UnloadDay);

            // Changing the original after cloning must leave the copy's values as they were.
            ship.Weight = 0;
            ship.ExtractionFlag = true;
            Assert.Equal(7, copy.Weight);
            Assert.False(copy.ExtractionFlag);
        }
    }
}
