using System;
using System.IO;
using System.Collections;
using System.Threading.Tasks;
using System.Windows;
using System.Linq;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Windows.Threading;
using Ionic.Zip;
using Ionic.Zlib;
using System.Configuration;

namespace WpfApp5
{
    /// <summary>
    /// Bound to one MainWindow, whose flags, path list, queue, labels and progress methods it reads
    /// and drives.
    /// </summary>
    public class main_class
    {
        // 参照
        private MainWindow _Form1;

        // メッセージ表示
        private delegate void del_mes(String mes_del, int select);

        /// <summary>
        /// Folder paths already reserved by file_get; the lock around it keeps parallel calls from
        /// choosing the same name. Entries are only ever added, so one instance keeps avoiding
        /// names it reserved in earlier runs.
        /// </summary>
        private ArrayList files_Arraylists = new ArrayList();

        public main_class(MainWindow Window)
        {
            _Form1 = Window;
        }

        /// <summary>
        /// stop_flag true means keep working and is polled by the loops, file_get and folder_get.
        /// end_flag stays false until the final line, so the window can tell when the whole job,
        /// queue included, is done.
        /// </summary>
        public void main_sub()
        {
            // 開始フラグ
            _Form1.stop_flag = true;

            // 終了してるフラグ
            _Form1.end_flag = false;

            // All three labels are hidden first and then shown one by one from the settings, so
            // they reflect the current config even after an earlier run. Without the config file
            // only a message is shown and the job still runs, with every later setting read
            // falling back to false, empty or 0.
            if (File.Exists(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile) == true)
            {
                try
                {
                    // 画像を非表示
                    _Form1.Dispatcher.Invoke(new Action(() =>
                    {
                        _Form1.label_muashuku.Visibility = Visibility.Hidden;
                        _Form1.label_angou.Visibility = Visibility.Hidden;
                        _Form1.label_comment.Visibility = Visibility.Hidden;
                    }));

                    // config読み込み
                    System.Collections.Specialized.NameValueCollection ap = System.Configuration.ConfigurationManager.AppSettings;
                    string[] st = null;

                    int int_conf1 = 0;

                    // A missing key makes GetValues return null and st[0] throw; the catch reports
                    // it and the remaining label updates are skipped.
                    st = ap.GetValues("パスワード有効");
                    if (bool_to_text.to_bool(st[0].ToString()) == true)
                    {
                        // 処理
                        _Form1.Dispatcher.Invoke(new Action(() =>
                        {
                            _Form1.label_angou.Visibility = Visibility.Visible;
                        }));

                    }

                    st = ap.GetValues("コメント有効");
                    if (bool_to_text.to_bool(st[0].ToString()) == true)
                    {
                        // 処理
                        _Form1.Dispatcher.Invoke(new Action(() =>
                        {
                            _Form1.label_comment.Visibility = Visibility.Visible;
                        }));
                    }

                    st = ap.GetValues("圧縮率");

                    // Code 1, no compression, is the only value that shows label_muashuku. The
                    // parse runs here, so a bad value reaches the catch before any UI call.
                    int_conf1 = int.Parse(st[0].ToString());

                    // 処理
                    _Form1.Dispatcher.Invoke(new Action(() =>
                    {
                        if (int_conf1 == 1)
                        {
                            _Form1.label_muashuku.Visibility = Visibility.Visible;
                        }
                    }));

                }
                catch (Exception e)
                {
                    // エラー
                    _Form1.Dispatcher.Invoke(new del_mes(_Form1.textbox_add), new Object[] { "config書き込みでエラー：" + e.Message, 2 });
                }

            }
            else
            {
                _Form1.Dispatcher.Invoke(new del_mes(_Form1.textbox_add), new Object[] { "exe.Configが無いです。", 2 });
            }

            // 時間計測
            Stopwatch stopWatch = new Stopwatch();

            // 計測開始
            stopWatch.Start();

            // Parallel branch, used only when the flag reads "1". The degree starts at 4 and is
            // replaced by a parsable スレッド数 value; a parse failure is reported and keeps 4.
            if (config_bool_read("並列処理", _Form1))
            {

                // スロット
                int stNumThread = 4;
                try
                {

                    // A missing key gives "" and keeps the default of 4; a value such as "abc"
                    // throws FormatException into the catch below.
                    String str_conf = config_text_read("スレッド数");

                    if (!String.IsNullOrEmpty(str_conf))
                    {
                        stNumThread = int.Parse(str_conf);
                    }

                }
                catch(Exception e)
                {
                    _Form1.Dispatcher.Invoke(new del_mes(_Form1.textbox_add), new Object[] { e.Message + e.StackTrace, 2 });
                }

                try
                {

                    ParallelOptions po = new ParallelOptions();

                    // Clamped so there are no more workers than paths: a setting of 8 with 3 paths
                    // gives 3.
                    if (stNumThread > _Form1.strFileName.Length)
                    {
                        stNumThread = _Form1.strFileName.Length;
                    }
                    // MaxDegreeOfParallelism rejects 0, which arises from an empty path list or a
                    // stored 0. A stored -1 passes both checks and means no limit, while values
                    // below -1 throw into the outer catch.
                    if (stNumThread == 0)
                    {
                        stNumThread = 1;
                    }

                    // コア数
                    po.MaxDegreeOfParallelism = stNumThread;
                    int count = 0;

                    // 並列パターン
                    try
                    {
                    // Each path is handled on a pool thread, and a path that is neither an
                    // existing file nor an existing folder is skipped without a message.
                    // Exceptions escaping file_get or folder_get arrive here as one
                    // AggregateException after the loop ends.
                    Parallel.ForEach(_Form1.strFileName, po, (stFilePath, loopState) =>
                    {
                        // カウント
                        count++;

                        if (File.Exists(stFilePath))
                        {
                            file_get(stFilePath);
                        }
                        if (Directory.Exists(stFilePath))
                        {
                            folder_get(stFilePath);
                        }

                        // エスケープ文字が出てくるのでそれを中止
                        if (_Form1.stop_flag == false)
                        {
                            // Stop prevents new iterations from starting; iterations already
                            // running finish their current file or folder.
                            loopState.Stop();
                        }
                    });
                    }
                    catch (Exception e)
                    {
                        _Form1.Dispatcher.Invoke(new del_mes(_Form1.textbox_add), new Object[] { e.Message + e.StackTrace, 2 });
                    }


                }
                catch (Exception e)
                {
                    _Form1.Dispatcher.Invoke(new del_mes(_Form1.textbox_add), new Object[] { e.Message + e.StackTrace, 2 });
                }
            }

            // Sequential branch. It also runs when the key is missing or unreadable, because
            // config_bool_read returns false in those cases.
            if (config_bool_read("並列処理", _Form1) == false)
            {
                // 非同期パターン
                {
                    try
                    {

                        _Form1.Dispatcher.Invoke(new Action(() =>
                        {
                            _Form1.prog2(_Form1.strFileName.Length, 2);

                            _Form1.prog2(0, 1);
                        }));


                    }
                    catch (Exception e)
                    {
                        _Form1.Dispatcher.Invoke(new del_mes(_Form1.textbox_add), new Object[] { e.Message + e.StackTrace, 2 });
                    }


                    int count = 0;
                    // Progress is advanced before each item is processed, so the bar shows items
                    // started rather than items finished.
                    foreach (String stFilePath in _Form1.strFileName)
                    {
                        count++;

                        //子スレッドで失敗するかもしれない処理

                        try
                        {

                        _Form1.Dispatcher.Invoke(new Action(() =>
                        {
                            if (_Form1.strFileName.Length >= count)
                            {
                                _Form1.prog2(count, 3);
                            }

                        }));

                        }
                        catch (Exception e)
                        {
                            _Form1.Dispatcher.Invoke(new del_mes(_Form1.textbox_add), new Object[] { e.Message + e.StackTrace, 2 });
                        }


                        //メソッド用

                        if (System.IO.File.Exists(stFilePath))
                        {
                            file_get(stFilePath);
                        }
                        if (Directory.Exists(stFilePath))
                        {
                            folder_get(stFilePath);
                        }


                        // エスケープ文字が出てくるのでそれを中止
                        if (_Form1.stop_flag == false)
                        {
                            // Checked after the item, so a stop lets the current zip finish; the
                            // final update below still runs and fills the bar to the full length.
                            break;
                        }

                    }

                    try
                    {

                        _Form1.Dispatcher.Invoke(new Action(() =>
                        {
                            _Form1.prog2(_Form1.strFileName.Length, 3);
                        }));

                    }
                    catch (Exception e)
                    {
                        _Form1.Dispatcher.Invoke(new del_mes(_Form1.textbox_add), new Object[] { e.Message + e.StackTrace, 2 });
                    }

                    // リスト終了
                }
            }


            // グループ
            {
                {

                {
                    // Queue列挙
                    try
                    {
                        // The queue is processed after the list in either branch, one item at a
                        // time. The loop re-reads Count on each pass, so paths enqueued while it
                        // runs are handled too.
                        if (_Form1.queue != null)
                        {
                            if (_Form1.queue.Count > 0)
                            {
                                _Form1.Dispatcher.Invoke(new del_mes(_Form1.textbox_add), new Object[] { "キューに入れた動画をダウンロードを開始します。処理数：" + _Form1.queue.Count.ToString(), 2 });


                                // 非同期パターン
                                {
                                    List<String> backup_list = new List<String>();

                                    try
                                    {

                                        _Form1.Dispatcher.Invoke(new Action(() =>
                                        {
                                            _Form1.prog3(0, 1);

                                            _Form1.prog3(_Form1.queue.Count, 2);
                                        }));


                                    }
                                    catch (Exception e)
                                    {
                                        _Form1.Dispatcher.Invoke(new del_mes(_Form1.textbox_add), new Object[] { e.Message + e.StackTrace, 2 });
                                    }

                                    int count = 0;
                                    // Captured once so the bar has a fixed maximum. With q_max 3
                                    // and two paths added during the loop, counts 4 and 5 skip the
                                    // progress update.
                                    int q_max = _Form1.queue.Count();


                                    // キューを列挙していく
                                    while (0 < _Form1.queue.Count)
                                    {
                                        //子スレッドで失敗するかもしれない処理

                                        count++;


                                        // エスケープ文字が出てくるのでそれを中止
                                        if (_Form1.stop_flag == false)
                                        {
                                            // Checked before Dequeue, so on stop the pending path
                                            // stays in the queue.
                                            break;
                                        }

                                        try
                                        {

                                            _Form1.Dispatcher.Invoke(new Action(() =>
                                            {
                                                if (q_max >= count)
                                                {
                                                    _Form1.prog3(count, 3);
                                                }

                                            }));

                                        }
                                        catch (Exception e)
                                        {
                                            _Form1.Dispatcher.Invoke(new del_mes(_Form1.textbox_add), new Object[] { e.Message + e.StackTrace, 2 });
                                        }

                                        // デキュー
                                        string stFilePath = _Form1.queue.Dequeue();


                                        //メソッド用
                                        if (System.IO.File.Exists(stFilePath))
                                        {
                                            file_get(stFilePath);
                                        }
                                        else
                                        {
                                            if (Directory.Exists(stFilePath))
                                            {
                                                folder_get(stFilePath);
                                            }


                                            // エスケープ文字が出てくるのでそれを中止
                                            if (_Form1.stop_flag == false)
                                            {
                                                break;
                                            }

                                        }

                                    }

                                    try
                                    {

                                        _Form1.Dispatcher.Invoke(new Action(() =>
                                        {
                                            // Sets the bar to q_max even when the loop stopped
                                            // early.
                                            _Form1.prog3(q_max, 3);

                                        }));


                                    }
                                    catch (Exception e)
                                    {
                                        _Form1.Dispatcher.Invoke(new del_mes(_Form1.textbox_add), new Object[] { e.Message + e.StackTrace, 2 });
                                    }


                                    // リスト終了
                                }
                            }
                        }

                    }
                    catch(Exception e)
                    {
                        _Form1.Dispatcher.Invoke(new del_mes(_Form1.textbox_add), new Object[] { e.Message + e.StackTrace, 2 });
                    }

                }


                }
            }

            // 計測終了
            try
            {

            // Only non-zero hours and minutes are printed, and milliseconds appear only when the
            // seconds part is zero. For example, 65.3 s gives "1分5秒", 60.25 s gives "1分250ミリ秒" and
            // 0.4 s gives "400ミリ秒".
            stopWatch.Stop();

            // 結果出力
            // TimeSpanオブジェクトでストップウォッチの時間を取得する
            TimeSpan ts = stopWatch.Elapsed;
                String st_title = "";

                if(ts.Hours != 0)
                {
                    st_title = st_title + ts.Hours + "時間";
                }
                if(ts.Minutes != 0)
                {
                    st_title = st_title + ts.Minutes + "分";
                }
                if (ts.Seconds != 0)
                {
                    st_title = st_title + ts.Seconds + "秒";
                }
                else
                {
                    st_title = st_title + ts.Milliseconds + "ミリ秒";
                }

                _Form1.Dispatcher.Invoke(new del_mes(_Form1.textbox_add), new Object[] { st_title, 2 });

            }
            catch(Exception e)
            {
                _Form1.Dispatcher.Invoke(new del_mes(_Form1.textbox_add), new Object[] { e.Message + e.StackTrace, 2 });
            }

            // 終わった
            _Form1.Dispatcher.Invoke(new del_mes(_Form1.textbox_add), new Object[] { "終わりました。", 2 });

            // Set last, after the completion message has been posted synchronously, so a watcher
            // sees end_flag only once all output is shown.
            _Form1.end_flag = true;

        }

        /// <summary>
        /// Returns the first value for the key, or "" when the key is missing (GetValues gives null
        /// and the index throws) or unreadable; the error goes only to the console.
        /// </summary>
        private String config_text_read(String keyword)
        {
            String value = "";

            try
            {
                String[] st1 = null;
                st1 = System.Configuration.ConfigurationManager.AppSettings.GetValues(keyword);
                value = st1[0].ToString();

            }
            catch(Exception e)
            {
                Console.WriteLine(e.Message + e.StackTrace);
            }

            return value;
        }

        private bool config_bool_read(String keyword)
        {
            bool value = false;

            try
            {
                String[] st1 = null;
                st1 = System.Configuration.ConfigurationManager.AppSettings.GetValues(keyword);
                value = bool_to_text.to_bool(st1[0].ToString());
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message + e.StackTrace);
            }

            return value;
        }

        void main_loop(ArrayList files)
        {
        }

        // ファイルの場合
        void file_get(String file_path)
        {
            // Zips one file by way of a temporary folder. For C:\data\report.txt it creates
            // C:\data\report, copies the file into it, saves C:\data\report.zip and deletes the
            // folder. A path that no longer exists is ignored.
            if (System.IO.File.Exists(file_path) == false)
            {
                return;
            }

            // ファイルサイズでプログレスバーの表示切替
            long int_size = 0;

            try
            {

                // ファイルinfo
                System.IO.FileInfo fi1 = new System.IO.FileInfo(file_path);
                // Size is kept in thousands of bytes; if FileInfo fails it stays 0, which turns
                // progress off.
                int_size = fi1.Length;

                // Integer division: 2,500,000 bytes becomes 2500, while 999,999 becomes 999 and
                // falls below the threshold.
                int_size = int_size / 1000;

            }
            catch(Exception e)
            {
                _Form1.Dispatcher.Invoke(new del_mes(_Form1.textbox_add), new Object[] { e.Message, 2 });
            }


            //プログレスOFFのフラグ
            bool flag_prog_echo = true;

            // 並列OFFプログレスバー
            if (config_bool_read("並列処理", _Form1) == true)
            {
                // Per-file progress needs all three conditions: sequential mode, the progress
                // setting on, and a size of at least 1000, that is one million bytes.
                flag_prog_echo = false;
            }

            // プログレスバー
            if (config_bool_read("プログレスバー", _Form1) == false)
            {
                flag_prog_echo = false;
            }

            // 1mb未満でプログレスバーの表示切替
            if (int_size < 1000)
            {
                flag_prog_echo = false;
            }

            // メモ
            _Form1.Dispatcher.Invoke(new del_mes(_Form1.textbox_add), new Object[] { file_path + "を圧縮します。", 2 });

            // ファイル名を取得する
            string file_name_without_ext = "";
            string file_name = "";
            try
            {
                file_name_without_ext = Path.GetFileNameWithoutExtension(file_path);
                file_name = Path.GetFileName(file_path);
            }
            catch (Exception e)
            {
                _Form1.Dispatcher.Invoke(new del_mes(_Form1.textbox_add), new Object[] { e.Message, 2 });
            }
            
            // ファイルの場所
            String folder_path = file_path;

            // ファイル名を削除
            folder_path = folder_path.Substring(0, folder_path.Length - file_name.Length);

            // 拡張子なしをフォルダ名にする
            folder_path = folder_path + file_name_without_ext;

            // 同名のファイルやフォルダがあるか、このジョブで同じ名前を使った場合は番号を付ける
            lock (files_Arraylists)
            {
                // The name check and the reservation happen under one lock, so two parallel files
                // with the same base name get distinct folders. For example, if report and report
                // (2) already exist, the loop tries report (2), then report (3), and reserves
                // report (3); the zip becomes report (3).zip.
                String folder_path_base = folder_path;
                for (int i = 2; File.Exists(folder_path) || Directory.Exists(folder_path) || files_Arraylists.Contains(folder_path); i++)
                {
                    folder_path = folder_path_base + " (" + i + ")";
                }
                files_Arraylists.Add(folder_path);
            }

            // 同フォルダに同名でフォルダを作る
            if (Directory.Exists(folder_path) == false)
            {
                try
                {
                    // A failure here is only reported; the copy and zip that follow then fail and
                    // report their own errors.
                    Directory.CreateDirectory(folder_path);
                }
                catch (Exception e)
                {
                    _Form1.Dispatcher.Invoke(new del_mes(_Form1.textbox_add), new Object[] { e.Message, 2 });
                }
            }

            // フォルダにファイルをセット
            string copy_path = folder_path + "/" + file_name;

            // The archive sits beside the temporary folder and has its name plus .zip.
            string zip_path = folder_path + ".zip";

            //フォルダにコピー
            if (File.Exists(copy_path) == false)
            {
                try
                {
                    File.Copy(file_path, copy_path);
                }
                catch (Exception e)
                {
                    _Form1.Dispatcher.Invoke(new del_mes(_Form1.textbox_add), new Object[] { e.Message, 2 });
                }
            }


            //圧縮
            try
            {

                // Entry names are written as UTF-8. On stop, the temporary folder and its copy are
                // removed before returning, and using disposes the zip.
                using (ZipFile zip = new ZipFile((Encoding.GetEncoding("utf-8"))))
                {
                    //エスケープ文字が出てくるのでそれを中止
                    if (_Form1.stop_flag == false)
                    {
                        Directory.Delete(folder_path, true);
                        return;
                    }


                    // 圧縮率
                    if (config_int_read("圧縮率", _Form1) == 1)
                    {
                        zip.CompressionLevel = CompressionLevel.None;

                    }
                    if (config_int_read("圧縮率", _Form1) == 2)
                    {
                        zip.CompressionLevel = CompressionLevel.BestSpeed;

                    }
                    if (config_int_read("圧縮率", _Form1) == 3)
                    {
                        zip.CompressionLevel = CompressionLevel.Default;

                    }
                    if (config_int_read("圧縮率", _Form1) == 4)
                    {
                        zip.CompressionLevel = CompressionLevel.BestCompression;

                    }

                    // パスワード有効
                    if (config_bool_read("パスワード有効", _Form1) == true)
                    {
                        //パスワード
                        zip.Password = config_text_read("パスワード", _Form1);

                        // 暗号化アルゴリズム
                        if (config_int_read("暗号化アルゴリズム", _Form1) == 1)
                        {
                            zip.Encryption = EncryptionAlgorithm.WinZipAes256;
                        }
                        if (config_int_read("暗号化アルゴリズム", _Form1) == 2)
                        {
                            zip.Encryption = EncryptionAlgorithm.PkzipWeak;
                        }
                        if (config_int_read("暗号化アルゴリズム", _Form1) == 3)
                        {
                            zip.Encryption = EncryptionAlgorithm.WinZipAes128;
                        }
                    }

                    // コメント有効
                    if (config_bool_read("コメント有効", _Form1) == true)
                    {
                        zip.Comment = config_text_read("コメント", _Form1);

                    }

                    // 並列OFFプログレスバー
                    if (flag_prog_echo == true)
                    {
                        zip.SaveProgress += new EventHandler<SaveProgressEventArgs>(zipProgress);
                    }

                    // AddDirectory takes the folder holding the single copied file; Save writes
                    // the archive and raises the progress events while it does so.
                    zip.AddDirectory(folder_path);
                    zip.Save(zip_path);
                }


            }
            catch (Exception e)
            {
                _Form1.Dispatcher.Invoke(new del_mes(_Form1.textbox_add), new Object[] { e.Message, 2 });
            }

            // 圧縮対象のフォルダを削除
            if (Directory.Exists(folder_path))
            {
                try
                {

                    // 削除対象のフォルダをDirectoryInfoオブジェクトにする
                    DirectoryInfo di = new DirectoryInfo(folder_path);

                    // 削除を実行
                    di.Delete(true); // サブフォルダのファイルも消す場合
                }
                catch (Exception e)
                {
                    _Form1.Dispatcher.Invoke(new del_mes(_Form1.textbox_add), new Object[] { e.Message, 2 });
                }
            }
        }

        /// <summary>
        /// The overload every call site in this class uses. It returns true only for a stored "1";
        /// a missing key or any error returns false and logs the key to the console.
        /// </summary>
        private bool config_bool_read(String keyword, MainWindow _Form1)
        {
            bool value = false;

            try
            {
                String[] st1 = null;
                st1 = System.Configuration.ConfigurationManager.AppSettings.GetValues(keyword);
                value = bool_to_text.to_bool(st1[0].ToString());
            }
            catch (Exception e)
            {
                Console.WriteLine(keyword + ":" + e.Message + e.StackTrace);
            }

            return value;
        }

        /// <summary>
        /// Static, so it reports through the window passed in rather than the field. A missing key
        /// posts a message through textbox_add and yields "".
        /// </summary>
        private static string config_text_read(String keyword, MainWindow _Form1)
        {
            String value = "";

            try
            {
                String[] st1 = null;
                st1 = System.Configuration.ConfigurationManager.AppSettings.GetValues(keyword);
                value = st1[0].ToString();

            }
            catch (Exception e)
            {
                _Form1.Dispatcher.Invoke(new del_mes(_Form1.textbox_add), new Object[] { e.Message + e.StackTrace, 2 });
            }

            return value;
        }

        // フォルダの場合
        void folder_get(String folder_path)
        {
            // Zips an existing folder to a file of the same name plus .zip in its parent. Unlike
            // file_get, there is no unique-name step.
            if (Directory.Exists(folder_path) == false)
            {
                return;
            }

            // メモ
            _Form1.Dispatcher.Invoke(new del_mes(_Form1.textbox_add), new Object[] { folder_path + "を圧縮します。", 2 });

            // 保存先のパス
            string zip_path = "";

            try
            {
                // Appending a separator makes GetDirectoryName drop only that empty last
                // component. C:\data\photos becomes C:\data\photos\, GetDirectoryName returns
                // C:\data\photos, and the archive is C:\data\photos.zip.
                zip_path = System.IO.Path.GetDirectoryName(folder_path + "\\");
            }
            catch (Exception e)
            {
                _Form1.Dispatcher.Invoke(new del_mes(_Form1.textbox_add), new Object[] { e.Message, 2 });
            }

            zip_path = zip_path + ".zip";

            //圧縮
            try
            {

                using (ZipFile zip = new ZipFile((Encoding.GetEncoding("utf-8"))))
                {
                    //エスケープ文字が出てくるのでそれを中止
                    if (_Form1.stop_flag == false)
                    {
                        // Nothing has been created yet, so a stop simply returns.
                        return;
                    }

                    //圧縮率
                    zip.CompressionLevel = CompressionLevel.None;

                    // 圧縮率
                    if (config_int_read("圧縮率", _Form1) == 1)
                    {
                        // The level was preset to None above, so a code outside 1–4 stores entries
                        // uncompressed here, whereas file_get keeps the library default.
                        zip.CompressionLevel = CompressionLevel.None;

                    }
                    if (config_int_read("圧縮率", _Form1) == 2)
                    {
                        zip.CompressionLevel = CompressionLevel.BestSpeed;

                    }
                    if (config_int_read("圧縮率", _Form1) == 3)
                    {
                        zip.CompressionLevel = CompressionLevel.Default;

                    }
                    if (config_int_read("圧縮率", _Form1) == 4)
                    {
                        zip.CompressionLevel = CompressionLevel.BestCompression;

                    }

                    // パスワード有効
                    if (config_bool_read("パスワード有効", _Form1) == true)
                    {
                        //パスワード
                        zip.Password = config_text_read("パスワード", _Form1);

                        // 暗号化アルゴリズム
                        if (config_int_read("暗号化アルゴリズム", _Form1) == 1)
                        {
                            zip.Encryption = EncryptionAlgorithm.WinZipAes256;
                        }
                        if (config_int_read("暗号化アルゴリズム", _Form1) == 2)
                        {
                            zip.Encryption = EncryptionAlgorithm.PkzipWeak;
                        }
                        if (config_int_read("暗号化アルゴリズム", _Form1) == 3)
                        {
                            zip.Encryption = EncryptionAlgorithm.WinZipAes128;
                        }
                    }

                    // コメント有効
                    if (config_bool_read("コメント有効", _Form1) == true)
                    {
                        zip.Comment = config_text_read("コメント", _Form1);
                    }

                    // 並列OFFプログレスバー、プログレスチェック
                    if (config_bool_read("並列処理", _Form1) == false)
                    {
                        // There is no size threshold here, unlike file_get: any folder shows
                        // progress when sequential mode and the progress setting are both on.
                        if (config_bool_read("プログレスバー", _Form1) == true)
                        {
                            zip.SaveProgress += new EventHandler<SaveProgressEventArgs>(zipProgress);
                        }
                    }

                    zip.AddDirectory(folder_path);
                    zip.Save(zip_path);
                }

            }
            catch (Exception e)
            {
                _Form1.Dispatcher.Invoke(new del_mes(_Form1.textbox_add), new Object[] { e.Message, 2 });
            }
        }

        /// <summary>
        /// Returns 0 when the key is missing or not an integer; 0 matches none of the compression
        /// or encryption codes.
        /// </summary>
        private int config_int_read(String keyword, MainWindow _Form1)
        {
            int value = 0;

            try
            {
                String[] st1 = null;
                st1 = System.Configuration.ConfigurationManager.AppSettings.GetValues(keyword);
                value = int.Parse(st1[0].ToString());

            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message + e.StackTrace);
            }

            return value;
        }

        /// <summary>
        /// Drives _Form1.prog with a per-entry percentage computed in long arithmetic: 3,000,000 of
        /// 12,000,000 bytes read gives 25. The bar restarts for each entry and is set to 100 on
        /// completion. A zero total throws DivideByZeroException inside the dispatched action, and
        /// Dispatcher.Invoke rethrows it into the catch below.
        /// </summary>
        private void zipProgress(object sender, SaveProgressEventArgs e)
        {

            // プログレスバー
            try
            {
                _Form1.Dispatcher.Invoke(new Action(() =>
                {
                    int zipProg = 0;

                    // プログレスバー
                    if (e.EventType == ZipProgressEventType.Saving_EntryBytesRead)
                    {
                        // プログレスバー
                        zipProg = (int)(e.BytesTransferred * 100 / e.TotalBytesToTransfer);

                        _Form1.prog(zipProg, 3);
                    }

                    // プログレスバー100%測定
                    if (e.EventType == ZipProgressEventType.Saving_Completed)
                    {
                        _Form1.prog(100, 3);
                    }
                }));

            }
            catch (Exception ex)
            {
                _Form1.Dispatcher.Invoke(new del_mes(_Form1.textbox_add), new Object[] { ex.Message, 2 });
            }
        }

    }
}
