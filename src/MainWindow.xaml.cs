/*
 * Handles files dropped onto the window. When no job is flagged as running, it starts a new thread
 * that builds a main_class around this window and calls main_sub. Otherwise it queues the first
 * dropped path and logs it. The queue, the two flags and the dropped file list are static fields
 * reached through instance properties, so every MainWindow instance and any code holding this
 * window sees the same values. On Loaded it reads appSettings to decide which labels to show and
 * creates the queue. Its public methods write messages to the log box and drive three progress
 * bars.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace WpfApp5
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : Window
    {
        private delegate void del_mes(string mes_del, int select);
        private static Queue<string> _queue;
        /// <summary>
        /// Starts true, so the first drop starts a worker thread instead of being queued.
        /// </summary>
        private static bool _end_flag = true;
        private static bool _stop_flag = false;
        private static string[] _strFileName;
        public MainWindow()
        {
            InitializeComponent();
            // The config-driven label setup runs in Form1_Load, and so does queue creation; until
            // then queue is null.
            this.Loaded += Form1_Load;
            this.SizeToContent = System.Windows.SizeToContent.WidthAndHeight;
                            
        }
        public Queue<string> queue
        {
            get { return _queue; }
            set { _queue = value; }
        }

        public bool end_flag
        {
            get { return _end_flag; }
            set { _end_flag = value; }
        }

        public bool stop_flag
        {
            get { return _stop_flag; }
            set { _stop_flag = value; }
        }



        /// <summary>
        /// The message is always written to the console. Selector 1 clears the box and ignores the
        /// text, 2 appends the text with a newline and scrolls to the end, and any other value only
        /// reaches the console. The TextBox is touched directly, so WPF requires the call to come
        /// from the UI thread.
        /// </summary>
        public void textbox_add(string mes_val, int mes_sel)
        {
            Console.WriteLine(mes_val);
            if(mes_sel == 1)
                textbox_main_mes.Text = "";
            if(mes_sel == 2)
            {
                textbox_main_mes.AppendText(mes_val + Environment.NewLine);
                textbox_main_mes.ScrollToEnd();
            }
        }
        /// <summary>
        /// Runs on the thread created in Grid_Drop. Passing this gives main_class access to the
        /// shared queue, flags and file list.
        /// </summary>
        private void start_thread()
        {
            main_class z = new main_class(this);
            z.main_sub();

        }

        private void Form1_Load(object sender, System.EventArgs e)
        {
            // The exe's own config file, whatever the current working directory.
            if (File.Exists(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile))
            {
                // All three labels are hidden first, and each is shown only when its setting
                // enables it. If a key is missing, GetValues returns null and indexing it throws.
                // The catch then logs the error, and any labels already shown stay visible.
                try
                {
                    label_muashuku.Visibility = Visibility.Hidden;
                    label_angou.Visibility = Visibility.Hidden;
                    label_comment.Visibility = Visibility.Hidden;

                    System.Collections.Specialized.NameValueCollection configurations = System.Configuration.ConfigurationManager.AppSettings;

                    if (bool_to_text.to_bool(configurations.GetValues("パスワード有効")[0].ToString()))
                    {
                        label_angou.Visibility = Visibility.Visible;
                    }

                    if (bool_to_text.to_bool(configurations.GetValues("コメント有効")[0].ToString()))
                    {
                        label_comment.Visibility = Visibility.Visible;
                    }


                    // Only an exact value of 1 shows this label: "1" shows it, and "5" leaves it
                    // hidden. A non-numeric value makes int.Parse throw into the catch.
                    if (int.Parse(configurations.GetValues("圧縮率")[0].ToString()) == 1)
                    {
                        label_muashuku.Visibility = Visibility.Visible;

                    }

                }
                catch(Exception e2)
                {
                    textbox_add("config書き込みでエラー：" + e2.Message, 2);
                }
                
                
                
                
            }
            else
            {
                textbox_add("exe.Configが無いです。", 2);
            }
            // Created whether or not the config was read successfully, and it replaces any queue
            // that already exists.
            queue = new Queue<string>();
        }
        private void textbox_count_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        private void thread_start()
        {

        }

        private void Button_Click_paste(object sender, RoutedEventArgs e)
        {

        }

        private void Grid_PreviewDragOver(object sender, DragEventArgs e)
        {
            // エクスプローラからのドラッグ＆ドロップか調べる
            if (e.Data.GetDataPresent(DataFormats.FileDrop, true) == true)
            {
                // ドロップ効果をコピーにする
                e.Effects = DragDropEffects.Copy;
            }
            else
            {
                // ドロップ効果を無効にする
                e.Effects = DragDropEffects.None;
            }
            // イベントを処理済みにする
            e.Handled = true;
        }

        public string[] strFileName
        {
            get { return _strFileName; }
            set { _strFileName = value; }
        }
        /// <summary>
        /// The whole dropped list is kept in strFileName, but only its first entry decides what
        /// happens here. This handler does not change end_flag.
        /// </summary>
        private void Grid_Drop(object sender, DragEventArgs e)
        {
            /// ドロップされたファイル名の一覧が渡される
            strFileName = (string[])e.Data.GetData(DataFormats.FileDrop, false);

            /// 先頭のファイル名を取り出す
            string strFile = strFileName[0];
            if (!string.IsNullOrEmpty(strFile))
            {
                if(end_flag == true)
                {
                    // A new Thread is a foreground thread by default, so it keeps the process
                    // running until start_thread returns.
                    System.Threading.Thread th = new System.Threading.Thread(start_thread);
                    th.Start();
                }
                else
                {
                    // Reached only while end_flag is false. Only the first of several dropped
                    // files is queued.
                    queue.Enqueue(strFile);
                    textbox_add(strFile + "をキューに追加します。", 2);
                }

            }
        }

        private void start_thread3()
        {

        }
        private void start_thread4()
        {
        }

        private void Button_update(object sender, RoutedEventArgs e)
        {        
        }

        private void Button_list(object sender, RoutedEventArgs e)
        {


        }

        /// <summary>
        /// Returns an empty string when the key is absent. GetValues then returns null, indexing
        /// throws, and the exception is printed to the console instead of being passed on.
        /// </summary>
        private string config_text_read(string keyword)
        {
            string configurations_value = "";

            try
            {
                configurations_value = System.Configuration.ConfigurationManager.AppSettings.GetValues(keyword)[0].ToString();
            }
            catch(Exception e)
            {
                Console.WriteLine(e.Message + e.StackTrace);
            }

                return configurations_value;
        }

        /// <summary>
        /// Afterwards, the next drop starts a new thread rather than being queued.
        /// </summary>
        private void Button_stop(object sender, RoutedEventArgs e)
        {
            stop_flag = false;
            end_flag = true;
        }

        /// <summary>
        /// Selector 1 sets Minimum, 2 sets Maximum, and 3 sets Value only if it does not exceed
        /// Maximum. With Maximum 10, a value of 12 is ignored. Other selectors change nothing. prog
        /// does the same for prog_zip and prog3 for prog_queue.
        /// </summary>
        public void prog2(int value, int selelct_c)
        {
            try
            {
                /// ミニマムに設定
                if(selelct_c == 1)
                {
                    prog_files.Minimum = value;
                }
                /// マックスに設定
                if (selelct_c == 2)
                {
                    prog_files.Maximum = value;
                }

                /// バリューに設定
                if (selelct_c == 3 && prog_files.Maximum >= value)
                {
                    prog_files.Value = value;
                }

            }
            catch (Exception ex)
            {
                textbox_add(ex.Message + ex.StackTrace, 2);

            }
        }

        public void prog(int value, int selelct_c)
        {
            try
            {
                /// ミニマムに設定
                if (selelct_c == 1)
                {
                    prog_zip.Minimum = value;
                }
                /// マックスに設定
                if (selelct_c == 2)
                {
                    prog_zip.Maximum = value;
                }

                /// バリューに設定
                if (selelct_c == 3  && prog_zip.Maximum >= value)
                {
                    prog_zip.Value = value;
                }
            }
            catch (Exception ex)
            {
                textbox_add(ex.Message + ex.StackTrace, 2);

            }
        }
        public void prog3(int value, int selelct_c)
        {
            try
            {
                /// ミニマムに設定
                if (selelct_c == 1)
                {
                    prog_queue.Minimum = value;
                }
                /// マックスに設定
                if (selelct_c == 2)
                {
                    prog_queue.Maximum = value;
                }

                /// バリューに設定
                if (selelct_c == 3 && prog_queue.Maximum >= value)
                {
                    prog_queue.Value = value;
                }

            }
            catch (Exception ex)
            {
                // Any exception from setting the bar is written to the log box with its stack
                // trace, not thrown on.
                textbox_add(ex.Message + ex.StackTrace, 2);

            }
        }

        private void Button_ver(object sender, RoutedEventArgs e)
        {
            System.Windows.MessageBox.Show("panda単ZIP ver1.0.3");

        }

        private void textbox_main_mes_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        private void check_m3u8_mes_Checked(object sender, RoutedEventArgs e)
        {
            
        }

        /// <summary>
        /// Show is modeless, so each click opens another Window1 alongside the existing ones.
        /// </summary>
        private void Button_Click_setting(object sender, RoutedEventArgs e)
        {
            Window1 w1 = new Window1();
            w1.Show();
        }
    }
}
