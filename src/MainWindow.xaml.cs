/*
 * Holds the simulation setup and acts as the hub between windows. SettingsWindow writes the
 * schedule, weather, modulation step and crane counts into its properties, and the start button
 * passes them on to a new SimulationWindow. While a child window is open, this window is hidden
 * rather than closed, so the child can show it again.
 */
using System.Windows;
using System.Collections.Generic;

namespace SeaPort
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Stays null until SettingsWindow generates or loads a schedule, and the start button
        /// checks for that.
        /// </summary>
        private List<Ship> schedule;
        private int modulationstep;
        private int amountFlowCrane;
        private int amountLiquidCrane;
        private int amountContainerCrane;
        /// <summary>
        /// Likewise null until weather is generated or loaded.
        /// </summary>
        private WeatherList weather;

        public List<Ship> Schedule
        {
            get { return schedule; }
            set { schedule = value; }
        }

        public int ModulationStep
        {
            get { return modulationstep; }
            set { modulationstep = value; }
        }
        public int AmountFlowCrane
        {
            get { return amountFlowCrane; }
            set { amountFlowCrane = value; }
        }
        public int AmountLiquidCrane
        {
            get { return amountLiquidCrane; }
            set { amountLiquidCrane = value; }
        }
        public int AmountContainerCrane
        {
            get { return amountContainerCrane; }
            set { amountContainerCrane = value; }
        }

        public WeatherList Weather
        {
            get { return weather; }
            set { weather = value; }
        }

        public MainWindow()
        {
            InitializeComponent();

        }

        //Кнопка “Конфигурация”
        private void buttonSettings_Click(object sender, RoutedEventArgs e)
        {
            new SettingsWindow(this).Show();
            this.Hide();
        }
 
        //Кнопка “Выход”
        private void buttonExit_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Application.Current.Shutdown();
        }

        //Кнопка “Запустить”
        private void buttonStart_Click(object sender, RoutedEventArgs e)
        {
            // Both inputs must exist. When both are missing, the two messages are shown one after
            // the other.
            if (Schedule != null && Weather != null)
            {
                // The crane counts stay 0 unless SettingsWindow was left through its exit button.
                new SimulationWindow(this, Schedule, ModulationStep, Weather, AmountFlowCrane, AmountLiquidCrane, AmountContainerCrane).Show();
                this.Hide();
            }
            else
            {
                if (Schedule == null) MessageBox.Show("Не загружено расписание, нельзя продолжить");
                if (Weather == null) MessageBox.Show("Не сгенерирована погода, нельзя продолжить");
            }
        }
    }
}
