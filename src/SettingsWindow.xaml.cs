/*
 * Builds the simulation inputs and pushes them into the MainWindow passed to the constructor. A
 * schedule is generated randomly or read from a text file, sorted by arrival and handed over as
 * the same list object. Weather is random or read from a 30-line file, and the step and crane
 * counts are copied from the combo boxes only when the exit button is pressed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.Collections.Generic;
using Microsoft.Win32;


namespace SeaPort
{
    public partial class SettingsWindow : Window
    {
        /// <summary>
        /// These are filled in only by Exitbutton_Click, which replaces the initial 2 of
        /// ModulationStep with the selected combo value.
        /// </summary>
        public int amountContainerCrane;
        public int amountLiquidCrane;
        public int amountFlowCrane;
        public int ModulationStep=2;
        /// <summary>
        /// Created once per window. Both the random button and the file loader append to it, so
        /// using them repeatedly grows one list.
        /// </summary>
        private List<Ship> schedule;
        private MainWindow parentWindow;
        private Random rnd = new Random();
        private int dayofcoming;
        private int timeofcoming;
        private int weight;
        private int weighttype;
        private int parkingdays;
        private string shipname;
        public SettingsWindow(MainWindow parentWindow)
        {
            schedule = new List<Ship>();
            this.parentWindow = parentWindow;
            InitializeComponent(); 
        }


        /// <summary>
        /// Returns a read-only wrapper over the live list, so callers see later additions but
        /// cannot add ships themselves.
        /// </summary>
        public IList<Ship> Schedule
        {
            get { return schedule.AsReadOnly(); }
        }





        /// <summary>
        /// Рандомный список кораблей
        /// </summary>
        public void RandomListBoatButton_Click(object sender, RoutedEventArgs e)
        {
            string[] names = { "Sofia", "Jones", "Fletcher", "Oliver", "Titanic", "Avrora", "Anna", "Maria", "Atlantic", "Piter"};
            // Counts how often each base name has been used, so repeats get a numeric suffix: the
            // first pick of Anna yields Anna, the second Anna1 and the third Anna2.
            Dictionary<string, int> dict = new Dictionary<string, int>();
            // Upper bounds of Random.Next are exclusive, so this yields 30 to 60 ships. Likewise
            // the day ranges from -1 to 32, the hour from 0 to 23, the type from 1 to 3, the
            // weight from 5 to 450 and the parking days from 2 to 5.
            int amountToSpawn = rnd.Next(30, 61);
            for (int i = 0; i < amountToSpawn; i++)
            {
                dayofcoming = rnd.Next(-1, 33);
                timeofcoming = rnd.Next(0, 24);
                int nameint = rnd.Next(0, 10);
                if (dict.ContainsKey(names[nameint]))
                {
                    shipname = names[nameint] + dict[names[nameint]];
                    dict[names[nameint]]++;
                }
                else
                {
                    shipname = names[nameint];
                    dict[names[nameint]] = 1;
                }
                weighttype = rnd.Next(1, 4);
                weight = rnd.Next(5, 451);
                parkingdays = rnd.Next(2, 6);
                schedule.Add(new Ship()
                {
                    DayOfComing = dayofcoming,
                    TimeOfComing = timeofcoming,
                    Name = shipname,
                    Type = weighttype,
                    Weight = weight,
                    ParkingDays = parkingdays,
                    ParkingTime = 0,
                    IntroductionFlag = true,
                    DelayTime = 0,
                    ExtractionFlag = false,
                    UnloadDay = -1,
                    UnloadTime = -1
                });
            }
            // Sort uses Ship.CompareTo, ordering by arrival day and then hour. The main window
            // then receives this same list object, not a copy.
            schedule.Sort();
            parentWindow.Schedule = schedule;
            MessageBox.Show("Расписание готово!");
        }




        /// <summary>
        /// Загрузка расписания
        /// </summary>
        private void LoadButton_Click(object sender, RoutedEventArgs e)
        {
            // Shows the expected format before the dialog: a first line with the ship count, then
            // one line per ship with six space-separated fields.
            MessageBox.Show("Расписание должно соответствовать следующей сигнатуре:" +
                Environment.NewLine + "3 //Количество кораблей в очереди" + Environment.NewLine + 
                "1 /*День прибытия*/ 1 /*Час прибытия*/  Bandit /*Имя*/ 3 /*Тип корабля (1-Контейнеры, 2-Жидкость, 3-Сыпучий груз)*/ 2 /*Вес груза в тысячах тонн*/ 2 /*Количество дней на разгрузку*/"+
                Environment.NewLine+ "1 3 Atlantic 1 7 3" + Environment.NewLine +   "1 3 Sparrow 1 4 8"
                );

            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "Ship Schedule (*.txt)|*.txt";
            dlg.Title = "Select a File to Open";
            dlg.ValidateNames = true;
            dlg.FileName = "Schedule.txt";
            if (dlg.ShowDialog(this) == true)
            {
                Stream fs = null;
                try
                {
                    fs = dlg.OpenFile();
                    using (StreamReader reader = new StreamReader(fs))
                    {
                        // The count on the first line decides how many lines are read, and extra
                        // lines are ignored. If the file is shorter, ReadLine returns null, Split
                        // throws, and the catch reports it.
                        int amountOfShips = int.Parse(reader.ReadLine());
                        for (int i = 0; i < amountOfShips; i++)
                        {
                            // RemoveEmptyEntries lets fields be separated by several spaces. A
                            // line with fewer than six fields makes the indexing throw.
                            string[] splitted = reader.ReadLine().Split(new Char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                            schedule.Add(new Ship()
                            {
                                DayOfComing = int.Parse(splitted[0])+rnd.Next(-2,2),
                                TimeOfComing = int.Parse(splitted[1]),
                                Name = splitted[2],
                                Type = int.Parse(splitted[3]),
                                Weight = int.Parse(splitted[4]),
                                ParkingDays = int.Parse(splitted[5]),
                                ParkingTime = 0,
                                IntroductionFlag = true,
                                DelayTime = 0,
                                ExtractionFlag = false,
                                UnloadDay = -1,
                                UnloadTime = -1
                            });
                        }
                        schedule.Sort();
                        parentWindow.Schedule = schedule;
                        MessageBox.Show("Расписание готово!");
                    }
                }
                catch (Exception ex)
                {
                    // Ships parsed before a failing line stay in the list, while the sort and the
                    // hand-over to the main window are skipped.
                    MessageBox.Show("Wrong File: " + ex.Message);
                }
            }
        }









        /// <summary>
        /// Кнопка выхода, сохраняет настройки и закрывает SettingsWindow
        /// </summary>
        private void Exitbutton_Click(object sender, RoutedEventArgs e)
        {
            // Each combo box's selected value is turned into a string and parsed to an int before
            // it is copied to the main window.
            ModulationStep = Convert.ToInt32(comboBox.SelectedValue.ToString());
            amountFlowCrane = Convert.ToInt32(amountFlow.SelectedValue.ToString());
            amountLiquidCrane = Convert.ToInt32(amountLiq.SelectedValue.ToString());
            amountContainerCrane = Convert.ToInt32(amountConte.SelectedValue.ToString());
            parentWindow.ModulationStep = ModulationStep;
            parentWindow.AmountFlowCrane = amountFlowCrane;
            parentWindow.AmountLiquidCrane = amountLiquidCrane;
            parentWindow.AmountContainerCrane = amountContainerCrane;
            // The settings are pushed to the main window before Close. Close raises Window_Closed,
            // which shows the main window again, so the following Show has no further effect.
            Close();
            parentWindow.Show();
        }


        private void Window_Closed(object sender, EventArgs e)
        {
            // Closing this window, whether through the button or the title bar, returns to the
            // main window.
            parentWindow.Show();
        }


        /// <summary>
        /// Кнопка для рандомной генерации погоды
        /// </summary>
        private void WeatherCreateButton_Click(object sender, RoutedEventArgs e)
        {
            // Replaces any earlier weather with 30 new random days, each coded 1 to 3.
            parentWindow.Weather = new WeatherList();
            MessageBox.Show("Список погоды сгенерирован!");
        }



        /// <summary>
        /// Загрузка списка погоды
        /// </summary>
        private void LoadB_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("Список погоды должен соотвествовать следющей сигнатуре:" +
                Environment.NewLine + "Sunny //Солнечно" + Environment.NewLine +
                "Windy //Ветрено" + Environment.NewLine + "Storm //Шторм"
                 + Environment.NewLine+"//Каждая строка соответствует погоде в день соотвествующей номеру строки, соответственно, список погоды должен содержать погоды на все 30 дней симуляции."
                 );
            
            OpenFileDialog dlg = new OpenFileDialog();
            // Array elements start at 0, which no accepted line produces, so a 0 left after the
            // checks marks a bad line.
            int[] buff = new int[30];
            dlg.Filter = "Weather (*.txt)|*.txt";
            dlg.Title = "Select a File to Open";
            dlg.ValidateNames = true;
            dlg.FileName = "Weather.txt";
            if (dlg.ShowDialog(this) == true)
            {
                Stream fs = null;
                try
                {
                    fs = dlg.OpenFile();
                    using (StreamReader reader = new StreamReader(fs))
                    {
                        for (int i = 0; i < 30; i++)
                        {
                            string line = reader.ReadLine();
                            // Matching is exact and case-sensitive: Sunny becomes 1, Windy 2 and
                            // Storm 3, the same codes the random WeatherList draws. A missing line
                            // reads as null and also leaves 0.
                            if (line == "Sunny") buff[i] = 1;
                            if (line == "Windy") buff[i] = 2;
                            if (line == "Storm") buff[i] = 3;
                            if (buff[i] == 0)
                            {
                                throw new ArgumentException();
                            }
                        }
                        parentWindow.Weather = new WeatherList(buff);
                        MessageBox.Show("Погода загружена!");
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Wrong File: " + ex.Message);
                }
            }
        }
    }
}
