/*
 * Shows a text in a window that returns to the window that opened it. Type 1 draws a 6 by 5 grid
 * of day numbers 1 to 30, followed by the current day given in str. Types 2, 3 and 4 show str
 * unchanged. Closing through the button or the title bar shows the parent window again.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace SeaPort
{
    public partial class TextWindow : Window
    {
        private Window parentWindow;

        /// <summary>
        /// InitializeComponent runs inside each case, so the text box is set up only when one of
        /// the four cases is taken.
        /// </summary>
        public TextWindow(Window ParentWindow, string str, int typeOfMessage)
        {
            switch (typeOfMessage)
            {
                case 1:
                    parentWindow = ParentWindow;
                    InitializeComponent();
                    textBox.Clear();
                    // Numbers below 10 get two spaces and larger ones get one, so each column is
                    // three characters wide and the columns line up in the monospaced font.
                    int counter = 1; //ему нельзя быть 0
                    // Six rows of five numbers give exactly 30 entries, the same count as the days
                    // in a WeatherList.
                    for (int i = 0; i < 6; i++)
                    {
                        for (int j = 0; j < 5; j++)
                        {
                            if (counter < 10)
                            {
                                textBox.AppendText(counter.ToString());
                                textBox.AppendText("  ");
                                counter++;
                            }
                            else
                            {
                                textBox.AppendText(counter.ToString());
                                textBox.AppendText(" ");
                                counter++;
                            }
                        }
                        textBox.AppendText(Environment.NewLine);
                    }
                    textBox.AppendText("Current day is " + str);
                    break;

                case 2:
                    parentWindow = ParentWindow;
                    InitializeComponent();
                    textBox.Clear();
                    textBox.AppendText(str);

                    break;

                case 3:
                    parentWindow = ParentWindow;
                    InitializeComponent();
                    textBox.Clear();
                    textBox.AppendText(str);

                    break;

                case 4:
                    parentWindow = ParentWindow;
                    InitializeComponent();
                    textBox.Clear();
                    textBox.AppendText(str);

                    break;
            }
        }
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Close raises Window_Closed, which already shows the parent, so the following Show
            // repeats that with no further effect.
            Close();
            parentWindow.Show();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            parentWindow.Show();
        }
    }
}
