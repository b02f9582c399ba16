/*
 * Ship holds one vessel's schedule entry and unloading state, and orders ships by arrival so a
 * List<Ship> can be sorted. DeepClone copies an object by writing it to a memory stream with
 * DataContractSerializer and reading it back.
 */
using System;
using System.IO;

namespace SeaPort
{
    [Serializable]
    public class Ship : IComparable<Ship>
    {
        public int DayOfComing { get; set; }
        public int TimeOfComing { get; set; }
        public string Name { get; set; }
        public int Type { get; set; }
        /// <summary>
        /// Measured in thousands of tonnes, as ToString prints it.
        /// </summary>
        public double Weight { get; set; }
        public int ParkingDays { get; set; }    //Сколько простоит в очереди
        public int ParkingTime { get; set; }
        public int UnloadDay { get; set; }
        public int UnloadTime { get; set; }
        public int DelayTime { get; set; }
        public bool IntroductionFlag { get; set; }
        public bool ExtractionFlag { get; set; }
        public int LeaveDay { get; set; }
        public int LeaveTime { get; set; }

        private string _type;
        /// <summary>
        /// Compares the arrival day first and the hour only on equal days, so day 3 hour 20 sorts
        /// before day 4 hour 1. Equal day and hour return 0, and List.Sort does not keep the order
        /// of such ties.
        /// </summary>
        public int CompareTo(Ship otherShip)
        {
            if (DayOfComing < otherShip.DayOfComing) return -1;
            if (DayOfComing > otherShip.DayOfComing) return 1;
            if (TimeOfComing < otherShip.TimeOfComing) return -1;
            if (TimeOfComing > otherShip.TimeOfComing) return 1;
            return 0;
        }

        public override string ToString()
        {
            // A Type outside 1 to 3 leaves _type as an earlier call set it, or null, which prints
            // as empty.
            switch (Type)
            {
                case 1:
                    _type = "Контейнеры";
                    break;
                case 2:
                    _type = "Жидкость";
                    break;
                case 3:
                    _type = "Сыпучий груз";
                    break;
            }
            return String.Format(@"День прибытия: {0}, Время прибытия: {1} часов, Имя корабля: {2}, Тип груза: {3}, Вес груза: {4} тысяч тонн, Количество дней стоянки: {5}",
                DayOfComing, TimeOfComing, Name, _type, Weight, ParkingDays);
        }
    }

    public static class ExtensionMethods
    {
        public static T DeepClone<T>(this T a)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                System.Runtime.Serialization.DataContractSerializer serializer = new System.Runtime.Serialization.DataContractSerializer(typeof(T));
                serializer.WriteObject(stream, a);
                // Rewinds the stream so ReadObject starts at the first byte that WriteObject
                // wrote.
                stream.Position = 0;
                return (T)serializer.ReadObject(stream);
            }
        }
    }
}
