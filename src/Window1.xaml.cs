/*
 * Lets the user edit the archiving settings. The parameterless constructor builds the controls and
 * fills them from the executable's appSettings, and the Closed handler writes their state back.
 * Radio groups are stored as integer codes (encryption 1–3, compression 1–4) and checkboxes as
 * "1"/"0" through bool_to_text; main_class reads the same codes when it builds each zip. Both
 * directions need the exe config file to exist, and they report a missing file or any exception in
 * a message box.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Configuration;

namespace WpfApp5
{
    /// <summary>
    /// Window1.xaml の相互作用ロジック
    /// </summary>
    public partial class Window1 : Window
    {
        private MainWindow _Form1;

        public Window1()
        {
            // Controls must exist before read_config_file assigns to them, so this call comes
            // first.
            InitializeComponent();

            // フォームを閉じる
            Closed += new System.EventHandler(this.formClosing);

            // config読み込み
            read_config_file();
        }

        /// <summary>
        /// Only keeps the window reference: on this path no controls are built, Closed is not
        /// hooked and no settings are loaded.
        /// </summary>
        public Window1(MainWindow Window)
        {
            _Form1 = Window;
        }

        /// <summary>
        /// Called from the Closed event, so every way of closing the window saves the current
        /// control state.
        /// </summary>
        private void formClosing(object sender, EventArgs e)
        {
            // config書き込み
            save_config_file();

        }

        /// <summary>
        /// Opens an editable copy of the exe configuration, copies each control into its
        /// appSettings key, then saves and refreshes the cached section.
        /// </summary>
        private void save_config_file()
        {
            if (System.IO.File.Exists(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile))
            {
                try
                {

                    // Each key must already exist. Settings[key] yields null for an unknown key,
                    // so the .Value assignment throws and the catch reports it, and nothing is
                    // saved because config.Save is skipped.
                    Configuration config = System.Configuration.ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                    AppSettingsSection section = config.AppSettings;

                    // 暗号化アルゴリズム
                    int int1 = 0;

                    // Checks run in order, and a later match overwrites an earlier one. With no
                    // radio checked the stored code is 0, which none of the readers here maps to
                    // an algorithm.
                    if (radio_aes256.IsChecked == true)
                    {
                        int1 = 1;
                    }
                    if (radio_PkzipWeak.IsChecked == true)
                    {
                        int1 = 2;
                    }
                    if (radio_aes128.IsChecked == true)
                    {
                        int1 = 3;
                    }

                    // Code 1 is AES-256, 2 is PKZIP weak and 3 is AES-128; main_class translates
                    // the same numbers into EncryptionAlgorithm values.
                    section.Settings["暗号化アルゴリズム"].Value = int1.ToString();

                    // 圧縮率
                    int1 = 0;

                    // Compression codes are 1 none, 2 best speed, 3 default and 4 best
                    // compression, again 0 when nothing is checked.
                    if (radio_none.IsChecked == true)
                    {
                        int1 = 1;
                    }
                    if (radio_BestSpeed.IsChecked == true)
                    {
                        int1 = 2;
                    }
                    if (radio_Default.IsChecked == true)
                    {
                        int1 = 3;
                    }
                    if (radio_BestCompression.IsChecked == true)
                    {
                        int1 = 4;
                    }

                    section.Settings["圧縮率"].Value = int1.ToString();

                    // パスワード有効
                    section.Settings["パスワード有効"].Value = bool_to_text.to_st((bool)check_pass.IsChecked);

                    // 並列処理
                    section.Settings["並列処理"].Value = bool_to_text.to_st((bool)check_thread.IsChecked);

                    // プログレスバー
                    section.Settings["プログレスバー"].Value = bool_to_text.to_st((bool)check_prog.IsChecked);

                    // コメント有効
                    section.Settings["コメント有効"].Value = bool_to_text.to_st((bool)check_comment.IsChecked);

                    // コメント
                    section.Settings["コメント"].Value = textbox_comment.Text;

                    // スレッド数
                    section.Settings["スレッド数"].Value = textbox_th.Text;

                    // パスワード
                    section.Settings["パスワード"].Value = textbox_pass.Text;


                    // Modified writes only changed entries. RefreshSection discards the cached
                    // appSettings, so the next AppSettings read, here or in main_class, reloads
                    // the file without a restart.
                    config.Save(ConfigurationSaveMode.Modified);
                    System.Configuration.ConfigurationManager.RefreshSection("appSettings");

                }
                catch (Exception e)
                {
                    // エラー
                    MessageBox.Show("config書き込みでエラー：" + e.Message);
                }
            }
            else
            {
                MessageBox.Show("exe.Configが無いです。");
            }
        }

        /// <summary>
        /// Reads the cached AppSettings collection in a fixed order: checkboxes, text boxes, then
        /// the compression and encryption codes. GetValues returns null for a missing key, so
        /// st1[0] throws and the catch shows a message; every control after that key keeps its XAML
        /// default.
        /// </summary>
        private void read_config_file()
        {
            if (System.IO.File.Exists(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile))
            {
                try
                {
                    System.Collections.Specialized.NameValueCollection section = System.Configuration.ConfigurationManager.AppSettings;

                    String[] st1 = null;

                    // パスワード有効
                    st1 = section.GetValues("パスワード有効");
                    // Only the exact text "1" checks the box; anything else clears it.
                    check_pass.IsChecked = bool_to_text.to_bool(st1[0].ToString());

                    // 並列処理
                    st1 = section.GetValues("並列処理");
                    check_thread.IsChecked = bool_to_text.to_bool(st1[0].ToString());

                    // プログレスバー
                    st1 = section.GetValues("プログレスバー");
                    check_prog.IsChecked = bool_to_text.to_bool(st1[0].ToString());

                    // コメント有効
                    st1 = section.GetValues("コメント有効");
                    check_comment.IsChecked = bool_to_text.to_bool(st1[0].ToString());

                    // コメント
                    st1 = section.GetValues("コメント");
                    textbox_comment.Text = st1[0].ToString();

                    // スレッド数
                    st1 = section.GetValues("スレッド数");
                    textbox_th.Text = st1[0].ToString();

                    // パスワード
                    st1 = section.GetValues("パスワード");
                    textbox_pass.Text = st1[0].ToString();

                    // 圧縮率
                    st1 = section.GetValues("圧縮率");
                    // A non-numeric value throws FormatException into the catch. A number outside
                    // 1–4 checks no radio, so the group keeps whatever the XAML set.
                    int int1 = int.Parse(st1[0].ToString());
                    if (int1 == 1)
                    {
                        radio_none.IsChecked = true;
                    }
                    if (int1 == 2)
                    {
                        radio_BestSpeed.IsChecked = true;
                    }
                    if (int1 == 3)
                    {
                        radio_Default.IsChecked = true;
                    }
                    if (int1 == 4)
                    {
                        radio_BestCompression.IsChecked = true;
                    }


                    // 暗号化アルゴリズム
                    st1 = section.GetValues("暗号化アルゴリズム");
                    int1 = int.Parse(st1[0].ToString());
                    // Same scheme with codes 1–3; for example, a stored "2" selects the PKZIP weak
                    // radio.
                    if (int1 == 1)
                    {
                        radio_aes256.IsChecked = true;
                    }
                    if (int1 == 2)
                    {
                        radio_PkzipWeak.IsChecked = true;
                    }
                    if (int1 == 3)
                    {
                        radio_aes128.IsChecked = true;
                    }

                }
                catch (Exception e)
                {
                    // エラー
                    MessageBox.Show("config書き込みでエラー：" + e.Message);
                }
            }
            else
            {
                MessageBox.Show("exe.Configが無いです。");
            }
        }

        private void open_folder_Click(object sender, RoutedEventArgs e)
        {
        }

        private void check_gomi_Copy_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void radio_audio_mid_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void check_pass_Checked(object sender, RoutedEventArgs e)
        {
        }
    }
}
