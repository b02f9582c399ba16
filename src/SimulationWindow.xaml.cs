/*
 * Simulates a 30-day month of a sea port hour by hour. Scheduled ships join one of three queues by
 * Type. In each queue, the first ships up to that queue's crane count are unloaded at rates set by
 * the day's weather. A finished ship leaves, with a fine if it overstayed. A System.Timers.Timer
 * runs timer_Elapsed on a pool thread; that method hands every screen change to the window's
 * Dispatcher and spins on WaitingFlag until the UI handler sets it. Each tick admits at most one
 * arriving ship and, unless another ship is due in the same hour, serves all three queues and
 * advances the clock one hour. On day 31 the timer stops and the statistics are written into
 * Result; the buttons pause the timer and pass text to a TextWindow while this window hides.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Timers;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Controls;

namespace SeaPort
{
    public partial class SimulationWindow : Window
    {
        //Обьекты окон для передачи и получения
        Window parentWindow = null;
        /// <summary>
        /// The caller's list. The queue handlers change its Ship objects in place (weights, times,
        /// flags), and the final statistics read them back. Ships are admitted in list order, and
        /// only on an exact match of day and hour.
        /// </summary>
        List<Ship> schedule = null;
        /// <summary>
        /// Holds the DeepClone results taken at construction. The schedule button lists these
        /// rather than schedule, whose ships the simulation changes.
        /// </summary>
        List<Ship> ResSchedule = null;
        /// <summary>
        /// Speed setting chosen by the caller; only the constructor's timer switch reads it.
        /// </summary>
        int ModulationStep = 0;
        /// <summary>
        /// Text for the last departed ship. A queue handler sets it just before AwayText is invoked
        /// to print it.
        /// </summary>
        string awayship;
        /// <summary>
        /// Crane counts per berth. They set how many ships at the head of each queue are served
        /// each hour and how many crane images are drawn.
        /// </summary>
        int amountContainerCrane = 0;
        int amountLiquidCrane = 0;
        int amountFlowCrane = 0;

        /// <summary>
        /// Simulated clock: day 1 to 30, hour 0 to 23. Reaching day 31 ends the run.
        /// </summary>
        int currentday = 1;
        int currenttime = 0;
        /// <summary>
        /// Index of the next ship in schedule to admit. SetupSchedule first moves it past leading
        /// ships whose DayOfComing is below 1.
        /// </summary>
        int counter = 0;
        /// <summary>
        /// Number of ships that left after unloading. It is the divisor for the average waiting
        /// time and average overstay in the report.
        /// </summary>
        int UnloadedCounter = 0;

        /// <summary>
        /// Ships waiting or being unloaded at each berth, in arrival order. The entries up to the
        /// crane count are the ones being served. Each list stays index-aligned with its ship image
        /// list.
        /// </summary>
        List<Ship> FlowQueue = new List<Ship> { };
        List<Ship> LiquidQueue = new List<Ship> { };
        List<Ship> ContainerQueue = new List<Ship> { };

        /// <summary>
        /// Set when this tick has already closed the hour, or must leave it open for another ship
        /// due at the same time. While false, the queues are served at the end of the tick.
        /// </summary>
        bool ContinueFlag = false;
        /// <summary>
        /// Final report text, filled once when day 31 is reached.
        /// </summary>
        StringBuilder Result = new StringBuilder("");
        /// <summary>
        /// Its Elapsed event runs timer_Elapsed on a thread pool thread, not on the UI thread.
        /// </summary>
        Timer timer = new Timer();

        //Переменные для штрафов
        int fine = 0;
        /// <summary>
        /// Running sums, over every simulated hour, of how many ships in each queue exceeded its
        /// crane count.
        /// </summary>
        int OverContainerQueue = 0;
        int OverLiquidQueue = 0;
        int OverFlowQueue = 0;

        /// <summary>
        /// Weather code for each day, read by ChangingWeatherInDay with a zero-based day index.
        /// </summary>
        WeatherList weather = null;

        //Скорость разгрузок в час
        //Контейнер - минимальная
        //Жидкость - максимальная
        double contUnload = 0;
        /// <summary>
        /// Current hourly amounts taken off a served ship's Weight. They stay 0 until the
        /// constructor applies day 1's weather.
        /// </summary>
        double flowUnload = 0;
        double liquidUnload = 0;
        /// <summary>
        /// Rates under full weather; ChangingWeatherInDay scales them by the day's weather code.
        /// </summary>
        double FullContUnload = 5;
        double FullFlowUnload = 10;
        double FullLiquidUnload = 10;

        //Флаг перерыва
        bool WaitingFlag;
        /// <summary>
        /// Interlocked guard: it holds 1 while a tick runs, so overlapping Elapsed calls return at
        /// once.
        /// </summary>
        int TickingFlag = 0;
        bool EndFlag = true;

        //ФЛаги делегатов
        TextBoxAppend tba = null;
        /// <summary>
        /// These and tba are built once in the constructor. The timer thread passes them to
        /// Dispatcher.Invoke to change the text box and buttons on the UI thread.
        /// </summary>
        TextBoxAway tbaw = null;
        End tbe = null;
        Test tst = null;

        /// <summary>
        /// UI-thread handlers that add and remove ship images. Each sets WaitingFlag to true when
        /// done, which releases the spinning timer thread.
        /// </summary>
        ImageHandlingShipDelegate ihsd = null;
        RemoveContainerShipImageDelegate rcsid = null;
        RemoveFlowShipImageDelegate rfscid = null;
        RemoveLiquidShipImageDelegate rlscid = null;

        //Списки картинок кранов и кораблей
        List<System.Windows.Controls.Image> ContainerShipImageList = new List<Image>();
        /// <summary>
        /// Ship images per berth, kept in the same order as the matching queue so a queue index
        /// also indexes its image.
        /// </summary>
        List<System.Windows.Controls.Image> FlowShipImageList = new List<Image>();
        List<System.Windows.Controls.Image> LiquidShipImageList = new List<Image>();

        //Для копирования
        BitmapImage bc = new BitmapImage();
        /// <summary>
        /// bc is loaded from Crane.png and bs from Ship.png, both once in the constructor. Every
        /// crane or ship image uses one of them as its Source.
        /// </summary>
        BitmapImage bs = new BitmapImage();


        /// <summary>
        /// Stores the inputs, configures the timer and delegates, then builds the screen.
        /// InitializeComponent must run before textBoxRes, btnStRes and SimulationGrid are touched.
        /// Both bitmaps finish EndInit before the crane images take bc as their source. The timer
        /// is not started here; the start button enables it.
        /// </summary>
        public SimulationWindow(Window ParentWindow, List<Ship> Schedule, int ModulationStep, WeatherList Weather, int AmountFlowCrane, int AmountLiquidCrane, int AmountContainerCrane)
        {
            this.parentWindow = ParentWindow;

            this.schedule = Schedule;

            ResSchedule = new List<Ship> { };
            for (int i = 0; i < schedule.Count; i++)
            {
                ResSchedule.Add(schedule[i].DeepClone());
            }

            this.ModulationStep = ModulationStep;

            weather = Weather;

            amountFlowCrane = AmountFlowCrane;
            amountLiquidCrane = AmountLiquidCrane;
            amountContainerCrane = AmountContainerCrane;

            // Interval per simulated step: 1 gives 1 ms, 2 gives 2 * 10 = 20 ms, 3 gives 3 * 100 =
            // 300 ms. Any other value keeps the System.Timers.Timer default of 100 ms.
            switch (ModulationStep)
            {
                case 1: timer.Interval = this.ModulationStep; break;
                case 2: timer.Interval = this.ModulationStep * 10; break;
                case 3: timer.Interval = this.ModulationStep * 100; break;
                default: break;
            }
            // Elapsed is wired once. Because the handler runs on pool threads, every screen change
            // inside it goes through the Dispatcher.
            timer.Elapsed += new ElapsedEventHandler(timer_Elapsed);

            tba = new TextBoxAppend(AppendText);
            tbe = new End(EndText);
            tst = new Test(Test);
            tbaw = new TextBoxAway(AwayText);

            ihsd = new ImageHandlingShipDelegate(ImageHandlingShip);
            rcsid = new RemoveContainerShipImageDelegate(RemoveContainerShipImage);
            rfscid = new RemoveFlowShipImageDelegate(RemoveFlowShipImage);
            rlscid = new RemoveLiquidShipImageDelegate(RemoveLiquidShipImage);

            InitializeComponent();

            // Sets the day 1 unload rates; without this call every rate would stay 0 until the
            // first day rollover.
            ChangingWeatherInDay();
            // Moves counter past entries before day 1, so the first tick looks at the first
            // admissible ship.
            SetupSchedule();
            textBoxRes.Clear();
            btnStRes.Content = "Старт";

            bc.BeginInit();
            bc.UriSource = new System.Uri("pack://application:,,,/SeaPort;component/Resources/Crane.png", System.UriKind.RelativeOrAbsolute);
            bc.EndInit();
            bs.BeginInit();
            bs.UriSource = new System.Uri("pack://application:,,,/SeaPort;component/Resources/Ship.png", System.UriKind.RelativeOrAbsolute);
            bs.EndInit();
            // Crane images are drawn once, one row per berth, and their number does not change
            // during the run.
            CreateContainerCrane();
            CreateFlowCrane();
            CreateLiquidCrane();
        }

        //Таймер
        private void timer_Elapsed(object sender, EventArgs e)
        {
            // System.Timers.Timer raises Elapsed on a pool thread even while the previous tick still
            // waits on the UI, so such a tick returns at once. The flag is cleared at the end, but
            // only while the month is not over.
            if (System.Threading.Interlocked.Exchange(ref TickingFlag, 1) == 1) return;
            //Проверка на конец моделирования
            if (currentday != 31)
            {
                // Reset each tick; the arrival block below sets it when it has already dealt with
                // this hour.
                ContinueFlag = false;
                //Проверка прибытия нового корабля
                if (counter < schedule.Count)
                {
                    // Only the ship at counter is checked, and it needs an exact day and hour
                    // match. A second ship with the same arrival time therefore waits for the next
                    // tick.
                    if ((schedule[counter].DayOfComing == currentday) && (schedule[counter].TimeOfComing == currenttime))
                    {
                        // Handshake: the image is added on the UI thread with BeginInvoke, and
                        // this thread polls every millisecond until ImageHandlingShip sets
                        // WaitingFlag. This way the image list has its new entry before the ship
                        // is queued.
                        WaitingFlag = false;
                        this.Dispatcher.BeginInvoke(ihsd, schedule[counter]);

                        while (WaitingFlag == false)
                        {
                            System.Threading.Thread.Sleep(1);
                        }

                        // Must run before counter++, because AppendText prints schedule[counter],
                        // which is still the arriving ship here.
                        this.Dispatcher.Invoke(tba, new object[] { });

                        // Type selects the berth: 1 container, 2 liquid, 3 flow. Any other value
                        // puts the ship in no queue, though counter still moves past it.
                        switch (schedule[counter].Type)
                        {
                            case 1:
                                ContainerQueue.Add(schedule[counter]);
                                break;
                            case 2:
                                LiquidQueue.Add(schedule[counter]);
                                break;
                            case 3:
                                FlowQueue.Add(schedule[counter]);
                                break;
                        }
                        counter++;
                    }
                    // Decides whether this hour can be closed now. Example: ships A and B are both
                    // due on day 2 at hour 5. The tick that admits A sees B due at the same time
                    // and only sets ContinueFlag. The next tick admits B, and only then are the
                    // queues served for hour 5.
                    if (counter < schedule.Count)
                    {
                        if((schedule[counter].TimeOfComing != currenttime)||(schedule[counter].DayOfComing != currentday))
                        { 
                            // The three berths are served in a fixed order for the hour being
                            // closed, then the clock advances one hour.
                            HandlingContainerQueue();
                            HandlingFlowQueue();
                            HandlingLiquidQueue();

                            currenttime++;
                            ContinueFlag = true;
                            // Day rollover: hour 24 becomes hour 0 of the next day, and that day's
                            // weather sets the rates. On day 31 no weather is read, and the next
                            // tick writes the report.
                            if (currenttime == 24)
                            {
                                currentday++;
                                currenttime = 0;

                                if (currentday != 31)
                                {
                                    ChangingWeatherInDay();
                                }
                            }
                        }
                        else
                        {
                            ContinueFlag = true;
                        }
                    }
                }
                //Обработка очередей портов
                if (!ContinueFlag)
                {
                    // Reached only when no schedule entries remain to admit, including on the tick
                    // that admitted the last one. From then on each tick serves the queues and
                    // advances one hour until day 31.
                    HandlingContainerQueue();
                    HandlingFlowQueue();
                    HandlingLiquidQueue();

                    currenttime++;
                    if (currenttime == 24)
                    {
                        currentday++;
                        currenttime = 0;

                        if (currentday != 31)
                        {
                            ChangingWeatherInDay();
                        }
                    }
                }

                System.Threading.Interlocked.Exchange(ref TickingFlag, 0);
            }
            else
            {
                // Stops new Elapsed events. The report below is built once, on this thread.
                timer.Stop();

                // Integer division averages the per-hour shortage sums over 30 days and drops the
                // remainder.
                OverContainerQueue = OverContainerQueue / 30;
                OverFlowQueue = OverFlowQueue / 30;
                OverLiquidQueue = OverLiquidQueue / 30;

                Result.Append("Недостаток контейнерных кранов " + OverContainerQueue.ToString() + ", недостаток сыпучих кранов " + OverFlowQueue.ToString() + ", недостаток жидкостных кранов " + OverLiquidQueue.ToString() + System.Environment.NewLine + "Штрафы: " + fine.ToString() + " у.е.");
                Result.Append(System.Environment.NewLine);
                Result.Append("Число разгруженных судов: " + UnloadedCounter.ToString());
                Result.Append(System.Environment.NewLine);
                Result.Append("Список произведенных разгрузок: ");
                Result.Append(System.Environment.NewLine);
                // Lists each ship that finished unloading, since ExtractionFlag is set when a ship
                // leaves its queue. Ships still queued on day 31 are left out.
                for (int i = 0; i < schedule.Count; i++)
                {
                    if (schedule[i].ExtractionFlag == true)
                    {
                        Result.Append("Имя: " + schedule[i].Name);
                        Result.Append(", Время прихода в порт: " + schedule[i].DayOfComing + " День/Дней, " + schedule[i].TimeOfComing + " Час/Часов, ");
                        Result.Append("Время ожидания: " + schedule[i].DelayTime + ", ");
                        Result.Append("Время начала разгрузки: " + schedule[i].UnloadDay + " День/Дней, " + schedule[i].UnloadTime + " Час/Часов, ");
                        // Unload duration in hours from start to departure. Example: start on day
                        // 3 at hour 22 and leave on day 4 at hour 2 give (4 - 3) * 24 + (2 - 22) =
                        // 4.
                        Result.Append("Продолжительность разгрузки: " + ((schedule[i].LeaveDay - schedule[i].UnloadDay) * 24 + (schedule[i].LeaveTime - schedule[i].UnloadTime)));
                        Result.Append(System.Environment.NewLine);
                        Result.Append(System.Environment.NewLine);
                    }
                }
                Result.Append(System.Environment.NewLine);
                // Each hour a ship waits beyond the crane count adds 1 to its DelayTime, so the sum
                // over all ships divided by the 720 hours of the month is the average queue length.
                int queuehours = 0;
                for (int i = 0; i < schedule.Count; i++)
                {
                    queuehours = queuehours + schedule[i].DelayTime;
                }
                // Example: 360 queued ship-hours give 360 / 720 = 0.5. The 30.0 keeps the division
                // in floating point, and "0.##" keeps up to two decimals.
                Result.Append("Средняя длина очереди: " + (queuehours / (30.0 * 24)).ToString("0.##"));
                Result.Append(System.Environment.NewLine);
                Result.Append("Средняя время ожидания в очереди: ");
                // Only ships that finished count here, unlike the queue length above, which sums
                // every ship in the schedule.
                int delaytimes = 0;
                for (int i = 0; i < schedule.Count; i++)
                {
                    if (schedule[i].ExtractionFlag == true)
                    {
                        delaytimes = delaytimes + schedule[i].DelayTime;
                    }
                }
                // Integer average; with no unloaded ships it prints 0 instead of dividing by zero.
                Result.Append((UnloadedCounter == 0 ? 0 : delaytimes / UnloadedCounter).ToString() + " Час/Часов");
                Result.Append(System.Environment.NewLine);
                // Overstay of each finished ship is its hours spent unloading (ParkingTime) beyond
                // ParkingDays * 24. The total and the largest value are kept. Example: ParkingDays
                // 1 and ParkingTime 30 give 6 hours.
                int timesofdelaytimes = 0;
                int maxtime = 0;
                for (int i = 0; i < schedule.Count; i++)
                {
                    if (schedule[i].ExtractionFlag == true)
                    {
                        if (schedule[i].ParkingTime > schedule[i].ParkingDays * 24)
                        {
                            timesofdelaytimes = timesofdelaytimes + (schedule[i].ParkingTime - schedule[i].ParkingDays * 24);
                            if ((schedule[i].ParkingTime - schedule[i].ParkingDays * 24) > maxtime)
                            {
                                maxtime = (schedule[i].ParkingTime - schedule[i].ParkingDays * 24);
                            }
                        }
                    }
                }
                // Average overstay is integer division by UnloadedCounter, with the same zero
                // guard.
                Result.Append("Максимальная задержка разгрузки: " + maxtime.ToString() + " Час/Часов, Средняя задержка разгрузки: " + (UnloadedCounter == 0 ? 0 : timesofdelaytimes / UnloadedCounter) + " Час/Часов");
                // Runs EndText synchronously on the UI thread. It marks the start button as
                // finished and enables the results button.
                this.Dispatcher.Invoke(tbe, new object[] { });
                EndFlag = false;
            }
        }

        //Методы для делегатов
        private void AppendText()
        {
            // Called through Dispatcher.Invoke from the timer thread while counter still indexes
            // the arriving ship.
            textBoxRes.AppendText("Корабль прибыл: ");
            textBoxRes.AppendText(schedule[counter].ToString());
            textBoxRes.AppendText(System.Environment.NewLine);
            textBoxRes.AppendText(System.Environment.NewLine);
        }
        private void AwayText()
        {
            // awayship is filled by a queue handler just before this runs.
            textBoxRes.AppendText("Разгрузился корабль: ");
            textBoxRes.AppendText(awayship);
            textBoxRes.AppendText(System.Environment.NewLine);
            textBoxRes.AppendText(System.Environment.NewLine);
        }
        private void EndText()
        {
            // btnStRes_Click ignores clicks once the start button shows this text.
            btnStRes.Content = "Закончено!";
            btnResults.IsEnabled = true;
        }
        private void Test()
        {
            textBoxRes.AppendText("");
            textBoxRes.AppendText(System.Environment.NewLine);
            textBoxRes.AppendText(System.Environment.NewLine);
        }


        //Вспомогательные функции
        private void SetupSchedule()
        {
            // Counts leading entries with DayOfComing below 1 and stops at the first entry from
            // day 1 onward; later entries are not checked. Example: days 0, 0, 1, 0 give counter
            // 2.
            for (int i = 0; i < schedule.Count; i++)
            {
                if (schedule[i].DayOfComing >= 1)
                {
                    break;
                }
                counter++;
            }
        }

        /// <summary>
        /// Serves one hour at the container berth. With more ships than cranes, only the first
        /// amountContainerCrane ships are served and the rest wait. A served ship's first hour only
        /// records its unload start; later hours take contUnload off Weight and add one to
        /// ParkingTime. Then every ship whose Weight is at most 0 is fined, timestamped, and
        /// removed from the screen and the queue.
        /// </summary>
        private void HandlingContainerQueue()
        {
            if (ContainerQueue.Count != 0)
            {
                // With more ships than cranes, counte counts ships being unloaded this hour, and
                // the ships waiting beyond the crane count are added to the shortage sum.
                if (ContainerQueue.Count > amountContainerCrane)
                {

                    int counte = 0;
                    for (int i = 0; i < amountContainerCrane; i++)
                    {
                        // First served hour: the unload start is recorded with no Weight
                        // reduction. Example: Weight 20 at rate 5 needs this hour plus four more,
                        // and the ship leaves with ParkingTime 4.
                        if (ContainerQueue[i].IntroductionFlag == true)
                        {
                            ContainerQueue[i].IntroductionFlag = false;
                            ContainerQueue[i].UnloadDay = currentday;
                            ContainerQueue[i].UnloadTime = currenttime;

                        }
                        else
                        {
                            counte++;
                            ContainerQueue[i].Weight = ContainerQueue[i].Weight - contUnload;
                            ContainerQueue[i].ParkingTime = ContainerQueue[i].ParkingTime + 1;
                        }
                    }
                    // Ships beyond the crane slots each gain one waiting hour. They move into a
                    // slot once a ship ahead of them leaves.
                    for (int i = amountContainerCrane; i < ContainerQueue.Count; i++)
                    {
                        ContainerQueue[i].DelayTime = ContainerQueue[i].DelayTime + 1;
                    }
                    OverContainerQueue = OverContainerQueue + ContainerQueue.Count - amountContainerCrane;
                }
                else
                {
                    // With no more ships than cranes, every ship is served, so no waiting hours or
                    // shortage are recorded.
                    for (int i = 0; i < ContainerQueue.Count; i++)
                    {
                        if (ContainerQueue[i].IntroductionFlag == true)
                        {
                            ContainerQueue[i].IntroductionFlag = false;
                            ContainerQueue[i].UnloadDay = currentday;
                            ContainerQueue[i].UnloadTime = currenttime;
                        }
                        else
                        {
                            ContainerQueue[i].Weight = ContainerQueue[i].Weight - contUnload;
                            ContainerQueue[i].ParkingTime = ContainerQueue[i].ParkingTime + 1;
                        }
                    }
                }
                // Departure pass over the updated queue; any served ship can finish here, not just
                // the first.
                for (int i = 0; i < ContainerQueue.Count; i++)
                {
                    if (ContainerQueue[i].Weight <= 0)
                    {
                        // Fine of 2000 per whole day of overstay, by integer division. Example:
                        // ParkingDays 2 and ParkingTime 75 give (75 - 48) / 24 = 1 day, so 2000;
                        // an overstay of 20 hours adds nothing.
                        if (ContainerQueue[i].ParkingTime > ContainerQueue[i].ParkingDays * 24)
                        {
                            fine = fine + 2000 * ((ContainerQueue[i].ParkingTime - ContainerQueue[i].ParkingDays * 24) / 24);
                        }
                        // Removes the image at the same index as the ship and waits for
                        // RemoveContainerShipImage to set WaitingFlag. The image list therefore
                        // shrinks before the queue does, and the two stay aligned.
                        WaitingFlag = false;
                        ContainerQueue[i].LeaveDay = currentday;
                        ContainerQueue[i].LeaveTime = currenttime;
                        this.Dispatcher.BeginInvoke(rcsid, i);

                        while (WaitingFlag == false)
                        {
                            System.Threading.Thread.Sleep(1);
                        }

                        awayship = "Имя: " + ContainerQueue[i].Name + " День: " + currentday + " Время: " + currenttime;
                        // Invoke, not BeginInvoke: AwayText must print awayship before another
                        // departure overwrites it.
                        this.Dispatcher.Invoke(tbaw, new object[] { });
                        ContainerQueue[i].ExtractionFlag = true;
                        // RemoveAt shifts later ships down one slot, so i-- makes the loop check
                        // the ship that moved into slot i.
                        ContainerQueue.RemoveAt(i);
                        i--;
                        UnloadedCounter++;
                    }
                }
            }
        }

        /// <summary>
        /// Same hourly steps as HandlingContainerQueue, applied to FlowQueue with amountFlowCrane
        /// and flowUnload. flowUnload is 0 under weather code 3, so on such days served flow ships
        /// gain ParkingTime without losing Weight.
        /// </summary>
        private void HandlingFlowQueue()
        {
            if (FlowQueue.Count != 0)
            {
                if (FlowQueue.Count > amountFlowCrane)
                {

                    int counte = 0;
                    for (int i = 0; i < amountFlowCrane; i++)
                    {
                        if (FlowQueue[i].IntroductionFlag == true)
                        {
                            FlowQueue[i].IntroductionFlag = false;
                            FlowQueue[i].UnloadDay = currentday;
                            FlowQueue[i].UnloadTime = currenttime;

                        }
                        else
                        {
                            counte++;
                            FlowQueue[i].Weight = FlowQueue[i].Weight - flowUnload;
                            FlowQueue[i].ParkingTime = FlowQueue[i].ParkingTime + 1;
                        }
                    }
                    for (int i = amountFlowCrane; i < FlowQueue.Count; i++)
                    {
                        FlowQueue[i].DelayTime = FlowQueue[i].DelayTime + 1;
                    }
                    OverFlowQueue = OverFlowQueue + FlowQueue.Count - amountFlowCrane;
                }
                else
                {
                    for (int i = 0; i < FlowQueue.Count; i++)
                    {
                        if (FlowQueue[i].IntroductionFlag == true)
                        {
                            FlowQueue[i].IntroductionFlag = false;
                            FlowQueue[i].UnloadDay = currentday;
                            FlowQueue[i].UnloadTime = currenttime;
                        }
                        else
                        {
                            FlowQueue[i].Weight = FlowQueue[i].Weight - flowUnload;
                            FlowQueue[i].ParkingTime = FlowQueue[i].ParkingTime + 1;
                        }
                    }
                }
                for (int i = 0; i < FlowQueue.Count; i++)
                {
                    // Departures use the same 2000-per-whole-day fine. RemoveFlowShipImage keeps
                    // FlowShipImageList aligned with FlowQueue.
                    if (FlowQueue[i].Weight <= 0)
                    {
                        if (FlowQueue[i].ParkingTime > FlowQueue[i].ParkingDays * 24)
                        {
                            fine = fine + 2000 * ((FlowQueue[i].ParkingTime - FlowQueue[i].ParkingDays * 24) / 24);
                        }
                        WaitingFlag = false;
                        FlowQueue[i].LeaveDay = currentday;
                        FlowQueue[i].LeaveTime = currenttime;
                        this.Dispatcher.BeginInvoke(rfscid, i);

                        while (WaitingFlag == false)
                        {
                            System.Threading.Thread.Sleep(1);
                        }

                        awayship = "Имя: " + FlowQueue[i].Name + " День: " + currentday + " Время: " + currenttime;
                        this.Dispatcher.Invoke(tbaw, new object[] { });
                        FlowQueue[i].ExtractionFlag = true;
                        FlowQueue.RemoveAt(i);
                        i--;
                        UnloadedCounter++;
                    }
                }
            }
        }

        /// <summary>
        /// Same steps for LiquidQueue with amountLiquidCrane. liquidUnload stays at the full rate
        /// under every weather code that ChangingWeatherInDay handles.
        /// </summary>
        private void HandlingLiquidQueue()
        {
            if (LiquidQueue.Count != 0)
            {
                if (LiquidQueue.Count > amountLiquidCrane)
                {

                    int counte = 0;
                    for (int i = 0; i < amountLiquidCrane; i++)
                    {
                        if (LiquidQueue[i].IntroductionFlag == true)
                        {
                            LiquidQueue[i].IntroductionFlag = false;
                            LiquidQueue[i].UnloadDay = currentday;
                            LiquidQueue[i].UnloadTime = currenttime;

                        }
                        else
                        {
                            counte++;
                            LiquidQueue[i].Weight = LiquidQueue[i].Weight - liquidUnload;
                            LiquidQueue[i].ParkingTime = LiquidQueue[i].ParkingTime + 1;
                        }
                    }
                    for (int i = amountLiquidCrane; i < LiquidQueue.Count; i++)
                    {
                        LiquidQueue[i].DelayTime = LiquidQueue[i].DelayTime + 1;
                    }
                    OverLiquidQueue = OverLiquidQueue + LiquidQueue.Count - amountLiquidCrane;
                }
                else
                {
                    for (int i = 0; i < LiquidQueue.Count; i++)
                    {
                        if (LiquidQueue[i].IntroductionFlag == true)
                        {
                            LiquidQueue[i].IntroductionFlag = false;
                            LiquidQueue[i].UnloadDay = currentday;
                            LiquidQueue[i].UnloadTime = currenttime;
                        }
                        else
                        {
                            LiquidQueue[i].Weight = LiquidQueue[i].Weight - liquidUnload;
                            LiquidQueue[i].ParkingTime = LiquidQueue[i].ParkingTime + 1;
                        }
                    }
                }
                for (int i = 0; i < LiquidQueue.Count; i++)
                {
                    if (LiquidQueue[i].Weight <= 0)
                    {
                        if (LiquidQueue[i].ParkingTime > LiquidQueue[i].ParkingDays * 24)
                        {
                            fine = fine + 2000 * ((LiquidQueue[i].ParkingTime - LiquidQueue[i].ParkingDays * 24) / 24);
                        }
                        WaitingFlag = false;
                        LiquidQueue[i].LeaveDay = currentday;
                        LiquidQueue[i].LeaveTime = currenttime;
                        this.Dispatcher.BeginInvoke(rlscid, i);

                        while (WaitingFlag == false)
                        {
                            System.Threading.Thread.Sleep(1);
                        }

                        awayship = "Имя: " + LiquidQueue[i].Name + " День: " + currentday + " Время: " + currenttime;
                        this.Dispatcher.Invoke(tbaw, new object[] { });
                        LiquidQueue[i].ExtractionFlag = true;
                        // i-- keeps the next liquid ship from being skipped after RemoveAt.
                        LiquidQueue.RemoveAt(i);
                        i--;
                        UnloadedCounter++;
                    }
                }
            }
        }

        /// <summary>
        /// Sets the three hourly rates from the current day's weather code, indexed from 0.
        /// Example: code 2 gives container 5 * 0.7 = 3.5, flow 10 * 0.5 = 5 and liquid 10; code 3
        /// stops container and flow unloading. Any other code leaves the previous day's rates in
        /// place.
        /// </summary>
        private void ChangingWeatherInDay()
        {
            switch (weather[currentday-1])
            {
                case 1:
                    contUnload = FullContUnload;
                    flowUnload = FullFlowUnload;
                    liquidUnload = FullLiquidUnload;
                    break;
                case 2:
                    contUnload = FullContUnload * 0.7;
                    flowUnload = FullFlowUnload * 0.5;
                    liquidUnload = FullLiquidUnload;
                    break;
                case 3:
                    contUnload = 0;
                    flowUnload = 0;
                    liquidUnload = FullLiquidUnload;
                    break;
            }
        }

        //Создание кранов
        private void CreateContainerCrane()
        {
            // Crane images form a row at y 10, with x = 205 + 35 * i, so the third crane (i = 2)
            // sits at x 275. Once added, the images live in SimulationGrid; the array is only
            // local.
            System.Windows.Controls.Image[] imageCrane = new System.Windows.Controls.Image[amountContainerCrane];
            for (int i=0; i<amountContainerCrane; i++)
            {
                imageCrane[i] = new System.Windows.Controls.Image();
                imageCrane[i].Margin = new Thickness(205 + 35 * i, 10, 0, 0);
                imageCrane[i].Source = bc;
                imageCrane[i].Height = 30;
                imageCrane[i].Width = 50;
                imageCrane[i].HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                imageCrane[i].VerticalAlignment = System.Windows.VerticalAlignment.Top;
                SimulationGrid.Children.Add(imageCrane[i]);
            }
        }
        /// <summary>
        /// Same layout as the container cranes, in the row at y 170.
        /// </summary>
        private void CreateFlowCrane()
        {
            System.Windows.Controls.Image[] imageCrane = new System.Windows.Controls.Image[amountFlowCrane];
            for (int i = 0; i < amountFlowCrane; i++)
            {
                imageCrane[i] = new System.Windows.Controls.Image();
                imageCrane[i].Margin = new Thickness(205 + 35 * i, 170, 0, 0);
                imageCrane[i].Source = bc;
                imageCrane[i].Height = 30;
                imageCrane[i].Width = 50;
                imageCrane[i].HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                imageCrane[i].VerticalAlignment = System.Windows.VerticalAlignment.Top;
                SimulationGrid.Children.Add(imageCrane[i]);
            }
        }
        /// <summary>
        /// Same layout, in the row at y 330.
        /// </summary>
        private void CreateLiquidCrane()
        {
            System.Windows.Controls.Image[] imageCrane = new System.Windows.Controls.Image[amountLiquidCrane];
            for (int i = 0; i < amountLiquidCrane; i++)
            {
                imageCrane[i] = new System.Windows.Controls.Image();
                imageCrane[i].Margin = new Thickness(205 + 35 * i, 330, 0, 0);
                imageCrane[i].Source = bc;
                imageCrane[i].Height = 30;
                imageCrane[i].Width = 50;
                imageCrane[i].HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                imageCrane[i].VerticalAlignment = System.Windows.VerticalAlignment.Top;
                SimulationGrid.Children.Add(imageCrane[i]);
            }
        }

        /// <summary>
        /// Runs on the UI thread through BeginInvoke. It adds a 30 by 30 ship image at the end of
        /// its berth's row, with the ship name as tooltip. The rows are at y 60, 290 and 220 for
        /// types 1, 2 and 3. WaitingFlag is set last, so the timer thread resumes only after the
        /// image is placed; other types add nothing but still release it.
        /// </summary>
        private void ImageHandlingShip(object ship)
        {
            Ship ship1 = (Ship)ship;
            switch (ship1.Type)
            {
                case 1:
                    System.Windows.Controls.Image ContainerShipImage = new System.Windows.Controls.Image();
                    // Position comes from the current list count. Example: with two container ship
                    // images already shown, the new one goes to x = 205 + 35 * 2 = 275.
                    ContainerShipImage.Margin = new Thickness(205 + 35 * ContainerShipImageList.Count, 60, 0, 0);
                    ContainerShipImage.Source = bs;
                    ContainerShipImage.Height = 30;
                    ContainerShipImage.Width = 30;
                    ContainerShipImage.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    ContainerShipImage.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                    System.Windows.Controls.ToolTip tt = new System.Windows.Controls.ToolTip();
                    tt.Content = ship1.Name;
                    ContainerShipImage.ToolTip = tt;
                    ContainerShipImageList.Add(ContainerShipImage);
                    SimulationGrid.Children.Add(ContainerShipImageList[ContainerShipImageList.Count - 1]);
                    break;
                case 2:
                    System.Windows.Controls.Image LiquidShipImage = new System.Windows.Controls.Image();
                    LiquidShipImage.Margin = new Thickness(205 + 35 * LiquidShipImageList.Count, 290, 0, 0);
                    LiquidShipImage.Source = bs;
                    LiquidShipImage.Height = 30;
                    LiquidShipImage.Width = 30;
                    LiquidShipImage.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    LiquidShipImage.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                    System.Windows.Controls.ToolTip tt1 = new System.Windows.Controls.ToolTip();
                    tt1.Content = ship1.Name;
                    LiquidShipImage.ToolTip = tt1;
                    LiquidShipImageList.Add(LiquidShipImage);
                    SimulationGrid.Children.Add(LiquidShipImageList[LiquidShipImageList.Count - 1]);
                    break;
                case 3:
                    System.Windows.Controls.Image FlowShipImage = new System.Windows.Controls.Image();
                    FlowShipImage.Margin = new Thickness(205 + 35 * FlowShipImageList.Count, 220, 0, 0);
                    FlowShipImage.Source = bs;
                    FlowShipImage.Height = 30;
                    FlowShipImage.Width = 30;
                    FlowShipImage.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    FlowShipImage.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                    System.Windows.Controls.ToolTip tt2 = new System.Windows.Controls.ToolTip();
                    tt2.Content = ship1.Name;
                    FlowShipImage.ToolTip = tt2;
                    FlowShipImageList.Add(FlowShipImage);
                    SimulationGrid.Children.Add(FlowShipImageList[FlowShipImageList.Count - 1]);
                    break;
            }
            WaitingFlag = true;
        }

        /// <summary>
        /// Shifts every image after index one slot left, then removes the one at index, so the row
        /// stays packed like the queue. Example: removing index 1 of three moves image 2 from x 275
        /// to 240. WaitingFlag is set last to release the timer thread.
        /// </summary>
        private void RemoveContainerShipImage(object index)
        {
            int index1 = (int)index;
            for (int i=index1+1; i<ContainerShipImageList.Count; i++)
            {
                ContainerShipImageList[i].Margin = new Thickness(205 + 35 * (i-1), 60, 0, 0);
            }
            SimulationGrid.Children.Remove(ContainerShipImageList[index1]);
            ContainerShipImageList.RemoveAt(index1);
            WaitingFlag = true;
        }
        /// <summary>
        /// Same as RemoveContainerShipImage, for the flow row at y 220.
        /// </summary>
        private void RemoveFlowShipImage(object index)
        {
            int index1 = (int)index;
            for (int i = index1 + 1; i < FlowShipImageList.Count; i++)
            {
                FlowShipImageList[i].Margin = new Thickness(205 + 35 * (i-1), 220, 0, 0);
            }
            SimulationGrid.Children.Remove(FlowShipImageList[index1]);
            FlowShipImageList.RemoveAt(index1);
            WaitingFlag = true;
        }
        /// <summary>
        /// Same as RemoveContainerShipImage, for the liquid row at y 290.
        /// </summary>
        private void RemoveLiquidShipImage(object index)
        {
            int index1 = (int)index;
            for (int i = index1 + 1; i < LiquidShipImageList.Count; i++)
            {
                LiquidShipImageList[i].Margin = new Thickness(205 + 35 * (i-1), 290, 0, 0);
            }
            SimulationGrid.Children.Remove(LiquidShipImageList[index1]);
            LiquidShipImageList.RemoveAt(index1);
            WaitingFlag = true;
        }

        //Кнопки
        private void btnExit_Click(object sender, RoutedEventArgs e)
        {
            // Ends the whole application, not just this window.
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Closing this window also shuts the application down.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Pauses the run, shows the current day in a TextWindow, then hides this window. After the
        /// run currentday is 31, so the last simulated day, 30, is shown instead.
        /// </summary>
        private void btnCalendar_Click(object sender, RoutedEventArgs e)
        {
            timer.Enabled = false;
            // Resetting the caption keeps btnStRes_Click in step, so its next click resumes the
            // timer.
            btnStRes.Content = "Старт";
            if (currentday == 31)
            {
                (new TextWindow(this, (currentday - 1).ToString(), 1)).Show();
            }
            else
            {
                (new TextWindow(this, currentday.ToString(), 1)).Show();
            }
            Hide();
        }

        /// <summary>
        /// Pauses and lists ResSchedule, the copies taken at construction, so ships show their
        /// input values rather than their simulated state.
        /// </summary>
        private void btnSchedule_Click(object sender, RoutedEventArgs e)
        {
            timer.Enabled = false;
            btnStRes.Content = "Старт";
            StringBuilder text = new StringBuilder("");
            for (int i = 0; i < ResSchedule.Count; i++)
            {
                text.Append(ResSchedule[i].ToString());
                text.Append(System.Environment.NewLine);
                text.Append(System.Environment.NewLine);
            }
            (new TextWindow(this, text.ToString(), 2)).Show();
            Hide();
        }

        /// <summary>
        /// Pauses and lists the ships currently in each queue, with their simulated state at this
        /// moment.
        /// </summary>
        private void btnQueue_Click(object sender, RoutedEventArgs e)
        {
            timer.Enabled = false;
            btnStRes.Content = "Старт";
            StringBuilder text = new StringBuilder("");
            text.Append("Контейнерная очередь:");
            text.Append(System.Environment.NewLine);
            for (int i = 0; i < ContainerQueue.Count; i++)
            {
                text.Append(ContainerQueue[i].ToString());
                text.Append(System.Environment.NewLine);
                text.Append(System.Environment.NewLine);
            }
            text.Append("Сыпучая очередь:");
            text.Append(System.Environment.NewLine);
            for (int i = 0; i < FlowQueue.Count; i++)
            {
                text.Append(FlowQueue[i].ToString());
                text.Append(System.Environment.NewLine);
                text.Append(System.Environment.NewLine);
            }
            text.Append("Жидкостная очередь:");
            text.Append(System.Environment.NewLine);
            for (int i = 0; i < LiquidQueue.Count; i++)
            {
                text.Append(LiquidQueue[i].ToString());
                text.Append(System.Environment.NewLine);
                text.Append(System.Environment.NewLine);
            }
            (new TextWindow(this, text.ToString(), 4)).Show();
            Hide();
        }

        /// <summary>
        /// Only enabled by EndText, after Result has been fully built.
        /// </summary>
        private void btnResults_Click(object sender, RoutedEventArgs e)
        {
            (new TextWindow(this, Result.ToString(), 3)).Show();
            Hide();
        }

        /// <summary>
        /// Toggles the timer between running and paused by the button caption. Once EndText sets
        /// the finished caption, clicks do nothing.
        /// </summary>
        private void btnStRes_Click(object sender, RoutedEventArgs e)
        {
            if (btnStRes.Content != "Закончено!")
            {
                if (btnStRes.Content == "Старт")
                {
                    timer.Enabled = true;
                    btnStRes.Content = "Пауза";
                }
                else
                {
                    timer.Enabled = false;
                    btnStRes.Content = "Старт";
                }
            }
        }
    }
}
