/*
 * Drives the launcher window for a set of network game tools. On construction it may start a
 * self-update from newrun.zip on a worker thread, clears leftover update files, and builds one
 * secondary-menu button per "网络游戏" entry from the embedded "配置" JSON, each paired with its own
 * 二级菜单按钮事件类 object. Clicking such a button fetches tool.json, server.json and anchor.json under
 * 服务器地址 + 路径, fills the tool, server and anchor tabs, and stores the chosen game's state in window
 * fields that the update, open, server-list and anchor handlers read afterwards. Window_Loaded
 * separately fetches Main/gg.json, whose object the home-page ad and link handlers later need.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
namespace DorbeTec
{
    public partial class MainWindow : Window
    {
        #region 全局变量
        /// <summary>
        /// Set in the constructor so that the nested 二级菜单按钮事件类 instances, which hold no window
        /// reference, can reach this window's private fields and controls; it assumes only one
        /// MainWindow exists.
        /// </summary>
        public static MainWindow 主窗体;
        private JObject 配置Json对象;
        private JObject 主页广告Json对象;
        /// <summary>
        /// Holds the server.json of the game last clicked. The selection handlers index into "服务器表"
        /// with list positions, so the list items must be added in the same order as that array.
        /// </summary>
        private JObject 当前游戏服务器页Json对象;
        /// <summary>
        /// Full server.json URL saved for the refresh button; it stays null until a game whose
        /// server.json loaded has been clicked.
        /// </summary>
        private string 当前游戏服务器页_路径;
        private JObject 当前游戏主播页Json对象;
        private Button[] 二级菜单_网络游戏按钮数组;
        private 二级菜单按钮事件类[] 二级菜单_网络游戏按钮事件数组;
        private string 网络工具更新地址;
        private string 网络工具打开地址;
        private string 网络工具打开启动项;
        private string 网络工具路径;
        /// <summary>
        /// Set by the zone-list selection handler and cleared to "" when no zone is selected; the
        /// jump button checks it before starting a process.
        /// </summary>
        private string 当前直连地址;
        /// <summary>
        /// Paths are built by plain string concatenation onto this value, sometimes with a leading
        /// "\\" and sometimes without.
        /// </summary>
        private readonly string 基础路径 = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// Read from the app config; it is the prefix of every remote JSON URL, so 路径 and file
        /// names are appended directly to it. A missing key gives null, which concatenates as empty
        /// text.
        /// </summary>
        private readonly string 服务器地址 = System.Configuration.ConfigurationManager.AppSettings["服务器地址"];
        #endregion
        #region 窗口加载
        public MainWindow()
        {
            主窗体 = this;
            InitializeComponent();
            // The self-update runs on its own thread so the constructor is not held up while the
            // zip is extracted and copied.
            if (File.Exists(基础路径 + "\\newrun.zip"))
            {
                System.Threading.Thread thread = new System.Threading.Thread(new System.Threading.ThreadStart(更新run));
                thread.Start();
            }
            try
            {
                // Each leftover is checked before deletion because Directory.Delete throws for a
                // missing folder.
                if (File.Exists(基础路径 + "up.json"))//必不可少
                {
                    File.Delete(基础路径 + "up.json");
                }
                if (File.Exists(基础路径 + "updata.zip"))
                {
                    File.Delete(基础路径 + "updata.zip");
                }
                if (Directory.Exists(基础路径 + "\\up\\"))
                {
                    Directory.Delete(基础路径 + "\\up\\", true);
                }
                if (Directory.Exists(基础路径 + "\\待安装"))
                {
                    Directory.Delete(基础路径 + "\\待安装", true);
                }
                // A "yx" folder triggers removal of main.djzs, "yx", "ty", "img" and the
                // executable on the last line. The two files are deleted without a check, which is
                // fine because File.Delete does not throw for a missing file.
                if (Directory.Exists(基础路径 + "\\yx"))
                {
                    File.Delete(基础路径 + "\\main.djzs");
                    Directory.Delete(基础路径 + "\\yx", true);
                    if (Directory.Exists(基础路径 + "\\ty"))
                    {
                        Directory.Delete(基础路径 + "\\ty", true);
                    }
                    if (Directory.Exists(基础路径 + "\\img"))
                    {
                        Directory.Delete(基础路径 + "\\img", true);
                    }
                    File.Delete(基础路径 + "单机游戏助手.exe");
                }
                #region 拉取配置表
                // The resource is read as bytes and decoded as UTF-8. Each "网络游戏" element must
                // carry 名称, 路径, 程序名, 图片, 介绍 and 启动项; a missing key throws on ToString and jumps to
                // the catch with the arrays only partly filled.
                string 配置 = System.Text.Encoding.UTF8.GetString((byte[])DorbeTec.Properties.Resources.ResourceManager.GetObject("配置"));
                配置Json对象 = (JObject)JsonConvert.DeserializeObject(配置);
                #endregion
                #region 动态生成二级菜单
                // Both arrays get one slot per entry, and index i in each refers to the same game.
                二级菜单_网络游戏按钮数组 = new Button[配置Json对象["网络游戏"].Count()];
                二级菜单_网络游戏按钮事件数组 = new 二级菜单按钮事件类[配置Json对象["网络游戏"].Count()];
                for (int i = 0; i < 配置Json对象["网络游戏"].Count(); i++)
                {
                    二级菜单_网络游戏按钮数组[i] = new Button();
                    二级菜单_网络游戏按钮数组[i].Content = 配置Json对象["网络游戏"][i]["名称"].ToString();
                    二级菜单_网络游戏按钮数组[i].HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    二级菜单_网络游戏按钮数组[i].Margin = new System.Windows.Thickness(0, 20, 0, 0);
                    二级菜单_网络游戏按钮数组[i].VerticalAlignment = System.Windows.VerticalAlignment.Top;
                    二级菜单_网络游戏按钮数组[i].Width = 175;
                    二级菜单_网络游戏按钮数组[i].Height = 40;
                    二级菜单_网络游戏按钮数组[i].SetValue(Control.StyleProperty, Application.Current.Resources["二级按钮样式"]);
                    二级菜单_网络游戏按钮事件数组[i] = new 二级菜单按钮事件类();
                    // The handler is an instance method of the paired object, so each button
                    // carries its own fields and its own cache of downloaded JSON.
                    二级菜单_网络游戏按钮数组[i].Click += 二级菜单_网络游戏按钮事件数组[i].按钮click事件;
                    二级菜单_网络游戏按钮事件数组[i].序号 = i;
                    二级菜单_网络游戏按钮事件数组[i].路径 = 配置Json对象["网络游戏"][i]["路径"].ToString();
                    // Plain concatenation: 路径 "tools\\a\\" with 程序名 "a.exe" gives
                    // "tools\\a\\a.exe", later prefixed with 基础路径, so 路径 needs its own trailing
                    // separator.
                    二级菜单_网络游戏按钮事件数组[i].程序路径 = 配置Json对象["网络游戏"][i]["路径"].ToString() + 配置Json对象["网络游戏"][i]["程序名"].ToString();
                    二级菜单_网络游戏按钮事件数组[i].图片 = 配置Json对象["网络游戏"][i]["图片"].ToString();
                    二级菜单_网络游戏按钮事件数组[i].介绍 = 配置Json对象["网络游戏"][i]["介绍"].ToString();
                    二级菜单_网络游戏按钮事件数组[i].启动项 = 配置Json对象["网络游戏"][i]["启动项"].ToString();
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Errors are only shown; the window still opens, and if the config failed before
                // the arrays were created, 读取二级菜单 will later hit a null array.
                MessageBox.Show(ex.Message);
            }
        }
        #endregion
        #region 二级菜单
        /// <summary>
        /// Clears the panel and re-adds the same Button instances on every call; Clear detaches
        /// them first, so adding them again is allowed. Any value other than "网络游戏" leaves the
        /// panel empty but still shows it.
        /// </summary>
        private void 读取二级菜单(string 菜单)
        {
            二级菜单空间.Children.Clear();
            if (菜单 == "网络游戏")
            {
                for (int i = 0; i < 二级菜单_网络游戏按钮数组.Count(); i++)
                {
                    二级菜单空间.Children.Add(二级菜单_网络游戏按钮数组[i]);
                }
            }
            二级菜单.Visibility = System.Windows.Visibility.Visible;
            // ShowAnimation only animates when the passed control's runtime type name is exactly
            // ScrollViewer.
            ShowAnimation(二级菜单);
        }
        #endregion
        public List<主播列表类> UserList
        {
            get;
            set;
        }
        #region 关闭/最小化/拖动
        /// <summary>
        /// DragMove is only valid while the left button is down, which this handler guarantees.
        /// </summary>
        private void WrapPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
        private void Min_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        #endregion
        #region 左侧菜单
        private void 主页_Click(object sender, RoutedEventArgs e)
        {
            // Tab 0 is the home page; the game buttons switch to tab 1 and the donation button to
            // tab 4.
            主标签页.SelectedIndex = 0;
        }

        private void 网络游戏_Click(object sender, RoutedEventArgs e)
        {
            读取二级菜单("网络游戏");
        }

        private void 单机游戏_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("不惜头发的加班赶制中,敬请期待...");
        }

        private void 通用工具_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show("不惜头发的加班赶制中,敬请期待...");
        }

        private void 捐赠_Click(object sender, RoutedEventArgs e)
        {
            主标签页.SelectedIndex = 4;
        }

        #endregion
        #region 二级菜单_显示动画
        /// <summary>
        /// Grows the width from 0 to 175 over 0.2 s. The check compares the type name string, so a
        /// subclass of ScrollViewer would not be animated.
        /// </summary>
        void ShowAnimation(object control)
        {
            if (control.GetType().Name == "ScrollViewer")
            {
                ScrollViewer 控件 = (ScrollViewer)control;
                DoubleAnimation 动画 = new DoubleAnimation(0, 175, new Duration(TimeSpan.FromSeconds(0.2)));
                // Compose hands off from any running hide animation rather than replacing it
                // abruptly.
                控件.BeginAnimation(WidthProperty, 动画, HandoffBehavior.Compose);
            }
        }
        #endregion
        #region 二级菜单_隐藏动画
        /// <summary>
        /// Shrinks the menu from 175 to 0 over 0.2 s; the storyboard's Completed event then hides
        /// it. The held end value keeps the width at 0 until ShowAnimation starts again from 0.
        /// </summary>
        private void HideAnimation()
        {
            DoubleAnimation widthAnimation = new DoubleAnimation(175, 0, new Duration(TimeSpan.FromSeconds(0.2)));
            Storyboard storyboard = new Storyboard();
            storyboard.Children.Add(widthAnimation);
            Storyboard.SetTarget(widthAnimation, 二级菜单);
            Storyboard.SetTargetProperty(widthAnimation, new PropertyPath(WidthProperty));
            storyboard.Completed += new EventHandler(sbCompleted);
            storyboard.Begin(二级菜单);
        }
        void sbCompleted(object sender, EventArgs eventArgs)
        {
            二级菜单.Visibility = System.Windows.Visibility.Hidden;
        }
        private void 二级菜单_MouseLeave(object sender, MouseEventArgs e)
        {
            HideAnimation();
        }
        #endregion
        #region 自动更新程序
        /// <summary>
        /// Runs on the worker thread after a one-second pause. The order matters: a stale "newrun"
        /// folder is removed first because ExtractToDirectory throws when a target file already
        /// exists, then the zip is extracted, deleted, copied over the base folder, the folder
        /// removed and the shortcut replaced.
        /// </summary>
        private void 更新run()
        {
            try
            {
                System.Threading.Thread.Sleep(1000);
                if (Directory.Exists(基础路径 + "\\newrun"))
                {
                    Directory.Delete(基础路径 + "\\newrun", true);
                }
                ZipFile.ExtractToDirectory(基础路径 + "\\newrun.zip", 基础路径 + "\\newrun");
                
                File.Delete(基础路径 + "\\newrun.zip");
                复制并覆盖文件(基础路径 + "\\newrun", 基础路径);
                Directory.Delete(基础路径 + "\\newrun", true);
                更改快捷方式();
            }
            catch (Exception ex)
            {
                // Any failure in the sequence stops the remaining steps and is reported here.
                MessageBox.Show(ex.Message);
            }

        }

        #endregion
        #region 复制文件
        /// <summary>
        /// Recursively copies a tree, overwriting existing files and creating missing subfolders.
        /// Example: source "new" holding a.dll and sub\b.dll, target "T", gives T\a.dll, then T\sub
        /// is created if absent and b.dll copied into it. An empty source copies nothing.
        /// </summary>
        private void 复制并覆盖文件(string 源目录, string 目标目录)
        {
            DirectoryInfo 更新 = new DirectoryInfo(源目录);
            FileInfo[] 文件 = 更新.GetFiles();
            for (int i = 0; i < 文件.Length; i++)
            {
                string 源文件路径 = 文件[i].FullName;
                string 目标文件路径 = 目标目录 + "\\" + 文件[i].Name;
                File.Copy(源文件路径, 目标文件路径, true);
            }
            DirectoryInfo[] 目录 = 更新.GetDirectories();
            for (int i = 0; i < 目录.Length; i++)
            {
                if (!Directory.Exists(目标目录 + "\\" + 目录[i].Name))
                {
                    Directory.CreateDirectory(目标目录 + "\\" + 目录[i].Name);
                }
                复制并覆盖文件(目录[i].FullName, 目标目录 + "\\" + 目录[i].Name);
            }
        }
        #endregion
        #region 更改快捷方式
        /// <summary>
        /// Acts only when the old desktop shortcut exists: it deletes it and creates GamesTools.lnk
        /// through the WSH COM shortcut object, pointing at 更新程序.exe in the base folder with the
        /// current directory as working folder.
        /// </summary>
        private void 更改快捷方式()
        {
            string 桌面路径 = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop);
            if (File.Exists(string.Format("{0}\\单机游戏助手.lnk", 桌面路径)))
            {
                File.Delete(string.Format("{0}\\单机游戏助手.lnk", 桌面路径));
                string 当前目录 = Environment.CurrentDirectory;
                string 执行目录 = 基础路径 + "\\更新程序.exe";
                IWshRuntimeLibrary.WshShell shell = new IWshRuntimeLibrary.WshShell();
                IWshRuntimeLibrary.IWshShortcut shortcut = (IWshRuntimeLibrary.IWshShortcut)shell.CreateShortcut(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + "\\GamesTools.lnk");//创建快捷方式对象
                shortcut.TargetPath = 执行目录;
                shortcut.WorkingDirectory = 当前目录;
                shortcut.Save();
            }
        }
        #endregion
        #region 反馈&建议
        /// <summary>
        /// Shows a fixed feedback contact message.
        /// </summary>
        private void TextBlock_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MessageBox.Show("作者QQ:100000000\n添加时请说明来意");
        }
        #endregion
        #region 二级菜单_网络游戏事件类
        /// <summary>
        /// One instance exists per secondary-menu button. The three JSON objects act as a per-game
        /// cache: each is fetched only while still null, so a failed fetch is retried on the next
        /// click and a successful one is reused.
        /// </summary>
        private class 二级菜单按钮事件类
        {
            #region 全局变量
            public string 路径, 程序路径, 图片, 介绍, 启动项;
            public int 序号;
            private JObject 工具页Json对象, 服务器页Json对象, 主播页Json对象;
            #endregion
            #region 按钮点击事件
            /// <summary>
            /// Fetches the missing JSON files, then fills the tool, server and anchor pages in
            /// turn. All three fetches share one try, so a failure on tool.json also skips
            /// server.json and anchor.json for this click; the page sections below each tolerate a
            /// null object.
            /// </summary>
            public void 按钮click事件(object sender, EventArgs e)
            {
                try
                {
                    #region 获取配置表
                    if (工具页Json对象 == null)
                    {
                        // Synchronous request on the UI thread; the window does not respond until
                        // the response arrives or fails.
                        using (StreamReader 当前游戏配置 = new StreamReader(WebRequest.Create(主窗体.服务器地址 + 路径 + "tool.json").GetResponse().GetResponseStream(), Encoding.UTF8))
                        {
                            工具页Json对象 = (JObject)JToken.ReadFrom(new JsonTextReader(当前游戏配置));
                        }
                    }
                    if (服务器页Json对象 == null)
                    {
                        using (StreamReader 当前游戏服务器 = new StreamReader(WebRequest.Create(主窗体.服务器地址 + 路径 + "server.json").GetResponse().GetResponseStream(), Encoding.UTF8))
                        {
                            服务器页Json对象 = (JObject)JToken.ReadFrom(new JsonTextReader(当前游戏服务器));
                        }
                    }
                    if (主播页Json对象 == null)
                    {
                        using (StreamReader 当前游戏主播 = new StreamReader(WebRequest.Create(主窗体.服务器地址 + 路径 + "anchor.json").GetResponse().GetResponseStream(), Encoding.UTF8))
                        {
                            主播页Json对象 = (JObject)JToken.ReadFrom(new JsonTextReader(当前游戏主播));
                        }
                    }
                    #endregion
                }
                catch (Exception ex)
                {
                    MessageBox.Show("获取配置失败,请检查网络:" + ex.Message);
                }
                #region 工具页
                try
                {
                    // "0" is the version compared against the remote 版本号 when the program file is
                    // absent.
                    string 当前版本号 = "0";
                    主窗体.网络游戏工具介绍文本.Text = "";
                    // Three cases: program present (read its file version), folder only (version
                    // 0), or nothing (create the folder so a later download has a destination).
                    if (File.Exists(主窗体.基础路径 + 程序路径))//判断是否有该程序
                    {
                        当前版本号 = FileVersionInfo.GetVersionInfo(主窗体.基础路径 + 程序路径).FileVersion;
                        主窗体.网络游戏工具当前版本号.Content = "当前版本号:" + 当前版本号;
                    }
                    else if (Directory.Exists(主窗体.基础路径 + 路径))//有文件夹没程序
                    {
                        主窗体.网络游戏工具当前版本号.Content = "当前版本号:0";
                    }
                    else//啥都没有
                    {
                        Directory.CreateDirectory(主窗体.基础路径 + 路径);
                        主窗体.网络游戏工具当前版本号.Content = "当前版本号:0";
                    }
                    // 图片 is resolved as a relative URI.
                    主窗体.网络游戏工具图片框.Source = new BitmapImage(new Uri(图片, UriKind.Relative));
                    主窗体.网络游戏工具介绍文本.Text = 介绍;
                    // These fields feed the update and open buttons, which act on whichever game
                    // was clicked last.
                    主窗体.网络工具路径 = 主窗体.基础路径 + 路径;
                    主窗体.网络工具打开地址 = 主窗体.基础路径 + 程序路径;
                    主窗体.网络工具打开启动项 = 启动项;
                    if (工具页Json对象 != null)
                    {
                        主窗体.网络工具更新地址 = 工具页Json对象["更新地址"].ToString();
                        主窗体.网络游戏工具更新文本.Text = 工具页Json对象["更新公告"].ToString();
                        if (当前版本号 != 工具页Json对象["版本号"].ToString())
                        {
                            主窗体.网络游戏工具更新按钮.IsEnabled = true;
                            主窗体.网络游戏工具更新按钮.Content = "有可用更新";
                            主窗体.网络游戏工具打开按钮.IsEnabled = false;
                            主窗体.主标签页.SelectedIndex = 1;
                        }
                        else
                        {
                            主窗体.网络游戏工具更新按钮.IsEnabled = false;
                            主窗体.网络游戏工具更新按钮.Content = "无需更新";
                            主窗体.网络游戏工具打开按钮.IsEnabled = true;
                            主窗体.主标签页.SelectedIndex = 1;
                        }
                    }
                    else
                    {
                        主窗体.网络游戏工具更新按钮.IsEnabled = false;
                        主窗体.网络游戏工具更新按钮.Content = "无需更新";
                        主窗体.网络游戏工具打开按钮.IsEnabled = true;
                        主窗体.主标签页.SelectedIndex = 1;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
                #endregion
                #region 服务器页
                // Server names are added in "服务器表" order so list positions match array indexes in
                // the selection handlers.
                主窗体.网络游戏服务器列表.Items.Clear();
                if (服务器页Json对象 != null)
                {
                    for (int i = 0; i < 服务器页Json对象["服务器表"].Count(); i++)
                    {
                        主窗体.网络游戏服务器列表.Items.Add(服务器页Json对象["服务器表"][i]["服务器名"].ToString());
                    }
                    主窗体.当前游戏服务器页Json对象 = 服务器页Json对象;
                    // Saved so the refresh button can re-download this game's server list.
                    主窗体.当前游戏服务器页_路径 = 主窗体.服务器地址 + 路径 + "server.json";
                }
                #endregion
                #region 主播页
                主窗体.网络游戏主播列表.Items.Clear();
                主窗体.主播主页.Navigate("");
                if (主播页Json对象 != null)
                {
                    // Items are added as 主播列表类 objects in "主播列表" order; the anchor selection
                    // handler relies on that order to find each "地址".
                    主播列表类[] 主播列表 = new 主播列表类[主播页Json对象["主播列表"].Count()];
                    for (int i = 0; i < 主播页Json对象["主播列表"].Count(); i++)
                    {
                        主播列表[i] = new 主播列表类();
                        主播列表[i].主播名 = 主播页Json对象["主播列表"][i]["主播名"].ToString();
                        主播列表[i].主播昵称 = 主播页Json对象["主播列表"][i]["昵称"].ToString();
                        // An empty 头像 gives a null image through 获取网络图片.
                        主播列表[i].主播头像 = 主窗体.获取网络图片(主播页Json对象["主播列表"][i]["头像"].ToString());
                        主窗体.网络游戏主播列表.Items.Add(主播列表[i]);
                    }
                    主窗体.当前游戏主播页Json对象 = 主播页Json对象;
                }
                #endregion
            }
            #endregion
        }
        #endregion
        #region 服务器页操作
        #region 实体类
        public class 主播列表类
        {
            public string 主播名
            {
                get;
                set;
            }
            public BitmapImage 主播头像
            {
                get;
                set;
            }
            public string 主播昵称 
            {
                get;
                set;
            }
        }
        #endregion
        #region 获取网络图片
        /// <summary>
        /// Returns null for "" so missing images just show nothing. Any other value must be an
        /// absolute URI, otherwise the Uri constructor throws; with a network URI the BitmapImage
        /// downloads in the background after EndInit.
        /// </summary>
        private BitmapImage 获取网络图片(string fileUri)
        {
            if (fileUri != "")
            {
                BitmapImage 图片 = new BitmapImage();
                图片.BeginInit();
                图片.UriSource = new Uri(fileUri, UriKind.Absolute);
                图片.EndInit();
                return 图片;
            }
            else
            {
                return null;
            }

        }
        #endregion
        #region 服务器列表改变事件
        /// <summary>
        /// Rebuilds the zone list from the selected server's "列表" and shows its "介绍". Setting the
        /// zone index to 0 afterwards raises the zone handler, so 当前直连地址 follows the first zone.
        /// </summary>
        private void 网络游戏服务器列表_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            网络游戏服务器区服列表.Items.Clear();
            if (网络游戏服务器列表.SelectedIndex != -1)
            {
                网络游戏服务器介绍文本.Text = 当前游戏服务器页Json对象["服务器表"][网络游戏服务器列表.SelectedIndex]["介绍"].ToString();
                for (int i = 0; i < 当前游戏服务器页Json对象["服务器表"][网络游戏服务器列表.SelectedIndex]["列表"].Count(); i++)
                {
                    网络游戏服务器区服列表.Items.Add(当前游戏服务器页Json对象["服务器表"][网络游戏服务器列表.SelectedIndex]["列表"][i]["名称"].ToString());
                }
            }
            网络游戏服务器区服列表.SelectedIndex = 0;
        }
        #endregion
        #region 服务器区服改变事件
        /// <summary>
        /// Both indexes point straight into 当前游戏服务器页Json对象, so the lists must still match the
        /// object they were filled from.
        /// </summary>
        private void 网络游戏服务器区服列表_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (网络游戏服务器区服列表.SelectedIndex != -1)
            {
                当前直连地址 = 当前游戏服务器页Json对象["服务器表"][网络游戏服务器列表.SelectedIndex]["列表"][网络游戏服务器区服列表.SelectedIndex]["地址"].ToString();
            }else
            {
                当前直连地址 = "";
            }
        }
        #endregion
        #region 服务器页跳转
        /// <summary>
        /// Process.Start on the stored address hands it to the system's default handler.
        /// </summary>
        private void 网络游戏服务器跳转按钮_Click(object sender, RoutedEventArgs e)
        {
            if (当前直连地址 != "" && 网络游戏服务器区服列表.SelectedIndex != -1)
            {
                System.Diagnostics.Process.Start(当前直连地址);
            }
        }
        #endregion
        #region 刷新服务器列表
        /// <summary>
        /// Downloads the saved server.json URL again and rebuilds the server list. Before any game
        /// was clicked the path is null, WebRequest.Create throws, and the catch shows the retry
        /// message.
        /// </summary>
        private void 刷新服务器列表_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                JObject 服务器页Json对象;
                using (StreamReader 当前游戏服务器 = new StreamReader(WebRequest.Create(当前游戏服务器页_路径).GetResponse().GetResponseStream(), Encoding.UTF8))
                {
                    服务器页Json对象 = (JObject)JToken.ReadFrom(new JsonTextReader(当前游戏服务器));
                }
                if (服务器页Json对象 != null)
                {
                    主窗体.网络游戏服务器列表.Items.Clear();
                    for (int i = 0; i < 服务器页Json对象["服务器表"].Count(); i++)
                    {
                        主窗体.网络游戏服务器列表.Items.Add(服务器页Json对象["服务器表"][i]["服务器名"].ToString());
                    }
                    主窗体.当前游戏服务器页Json对象 = 服务器页Json对象;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("服务器列表拉取失败,请稍后重试." + ex.Message);
            }
        }
        #endregion
        #endregion
        #region 主页操作
        /// <summary>
        /// Fetches Main/gg.json synchronously and fills the home page. Every listed key under "主页"
        /// must exist; the first missing one throws and the later widgets keep their XAML values.
        /// The announcement bar only becomes visible for non-empty text.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                using (StreamReader 主页 = new StreamReader(WebRequest.Create(服务器地址 + "Main/gg.json").GetResponse().GetResponseStream(), Encoding.UTF8))
                {
                    主页广告Json对象 = (JObject)JToken.ReadFrom(new JsonTextReader(主页));
                }
                if (主页广告Json对象["主页"]["公告"].ToString() != "")
                {
                    公告栏.Visibility = Visibility.Visible;
                    公告栏.Content = 主页广告Json对象["主页"]["公告"].ToString();
                }
                
                首页广告.Content = 主页广告Json对象["主页"]["广告"].ToString();
                首页广告_图.Source = 获取网络图片(主页广告Json对象["主页"]["广告_图"].ToString());

                首页左广告.Content = 主页广告Json对象["主页"]["广告左"].ToString();
                首页左广告_图.Source = 获取网络图片(主页广告Json对象["主页"]["广告左_图"].ToString());

                首页右广告.Content = 主页广告Json对象["主页"]["广告右"].ToString();
                首页右广告_图.Source = 获取网络图片(主页广告Json对象["主页"]["广告右_图"].ToString());

                (友情链接0.Template.FindName("img", 友情链接0) as Image).Source = 获取网络图片(主页广告Json对象["主页"]["友情连接0_图"].ToString());
                友情链接0_标签.Content = 主页广告Json对象["主页"]["友情连接0"].ToString();

                (友情链接1.Template.FindName("img", 友情链接1) as Image).Source = 获取网络图片(主页广告Json对象["主页"]["友情连接1_图"].ToString());
                友情链接1_标签.Content = 主页广告Json对象["主页"]["友情连接1"].ToString();

                (友情链接2.Template.FindName("img", 友情链接2) as Image).Source = 获取网络图片(主页广告Json对象["主页"]["友情连接2_图"].ToString());
                友情链接2_标签.Content = 主页广告Json对象["主页"]["友情连接2"].ToString();

                (友情链接3.Template.FindName("img", 友情链接3) as Image).Source = 获取网络图片(主页广告Json对象["主页"]["友情连接3_图"].ToString());
                友情链接3_标签.Content = 主页广告Json对象["主页"]["友情连接3"].ToString();

                (友情链接4.Template.FindName("img", 友情链接4) as Image).Source = 获取网络图片(主页广告Json对象["主页"]["友情连接4_图"].ToString());
                友情链接4_标签.Content = 主页广告Json对象["主页"]["友情连接4"].ToString();

                (友情链接5.Template.FindName("img", 友情链接5) as Image).Source = 获取网络图片(主页广告Json对象["主页"]["友情连接5_图"].ToString());
                友情链接5_标签.Content = 主页广告Json对象["主页"]["友情连接5"].ToString();

                (友情链接6.Template.FindName("img", 友情链接6) as Image).Source = 获取网络图片(主页广告Json对象["主页"]["友情连接6_图"].ToString());
                友情链接6_标签.Content = 主页广告Json对象["主页"]["友情连接6"].ToString();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            
        }
        #region 首页-广告栏
        /// <summary>
        /// The label text filled in Window_Loaded serves as the flag that this entry is configured;
        /// the URL itself comes from the matching "_网" key.
        /// </summary>
        private void 首页广告_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (首页广告.Content.ToString() != "")
            {
                System.Diagnostics.Process.Start(主页广告Json对象["主页"]["广告_网"].ToString());
            }
        }
        private void 首页左广告_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (首页左广告.Content.ToString() != "")
            {
                System.Diagnostics.Process.Start(主页广告Json对象["主页"]["广告左_网"].ToString());
            }
        }
        private void 首页右广告_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (首页右广告.Content.ToString() != "")
            {
                System.Diagnostics.Process.Start(主页广告Json对象["主页"]["广告右_网"].ToString());
            }
        }
        #endregion
        #region 首页-友情链接
        /// <summary>
        /// Each of the seven link buttons uses the same pattern with its own index in the key
        /// names.
        /// </summary>
        private void 友情链接0_Click(object sender, RoutedEventArgs e)
        {
            if (友情链接0_标签.Content.ToString() != "")
            {
                System.Diagnostics.Process.Start(主页广告Json对象["主页"]["友情连接0_网"].ToString());
            }
        }
        private void 友情链接1_Click(object sender, RoutedEventArgs e)
        {
            if (友情链接1_标签.Content.ToString() != "")
            {
                System.Diagnostics.Process.Start(主页广告Json对象["主页"]["友情连接1_网"].ToString());
            }
        }
        private void 友情链接2_Click(object sender, RoutedEventArgs e)
        {
            if (友情链接2_标签.Content.ToString() != "")
            {
                System.Diagnostics.Process.Start(主页广告Json对象["主页"]["友情连接2_网"].ToString());
            }
        }
        private void 友情链接3_Click(object sender, RoutedEventArgs e)
        {
            if (友情链接3_标签.Content.ToString() != "")
            {
                System.Diagnostics.Process.Start(主页广告Json对象["主页"]["友情连接3_网"].ToString());
            }
        }
        private void 友情链接4_Click(object sender, RoutedEventArgs e)
        {
            if (友情链接4_标签.Content.ToString() != "")
            {
                System.Diagnostics.Process.Start(主页广告Json对象["主页"]["友情连接4_网"].ToString());
            }
        }
        private void 友情链接5_Click(object sender, RoutedEventArgs e)
        {
            if (友情链接5_标签.Content.ToString() != "")
            {
                System.Diagnostics.Process.Start(主页广告Json对象["主页"]["友情连接5_网"].ToString());
            }
        }
        private void 友情链接6_Click(object sender, RoutedEventArgs e)
        {
            if (友情链接6_标签.Content.ToString() != "")
            {
                System.Diagnostics.Process.Start(主页广告Json对象["主页"]["友情连接6_网"].ToString());
            }
        }
        #endregion
        #endregion
        #region 工具页
        #region 更新按钮点击事件
        /// <summary>
        /// Disables both buttons before starting so a second click cannot start a parallel
        /// download. The catch only covers failures raised before the async download starts, such
        /// as a null update URL; network errors arrive in 下载完成.
        /// </summary>
        private void 网络游戏工具更新按钮_Click(object sender, RoutedEventArgs e)
        {
            主窗体.网络游戏工具更新按钮.IsEnabled = false;
            主窗体.网络游戏工具更新按钮.Content = "正在更新";
            主窗体.网络游戏工具打开按钮.IsEnabled = false;
            try
            {
                WebClient 文件下载 = new WebClient();
                文件下载.DownloadProgressChanged += new DownloadProgressChangedEventHandler(下载进度);
                文件下载.DownloadFileCompleted += new AsyncCompletedEventHandler(下载完成);
                文件下载.DownloadFileAsync(new Uri(网络工具更新地址), 主窗体.网络工具路径 + "\\new.zip");
            }
            catch (Exception ex)
            {
                主窗体.网络游戏工具更新按钮.IsEnabled = true;
                主窗体.网络游戏工具更新按钮.Content = "更新失败";
                主窗体.网络游戏工具打开按钮.IsEnabled = true;
                MessageBox.Show("更新失败:" + ex.Message);
            }
        }
        #endregion
        #region 下载进度
        private void 下载进度(object sender, DownloadProgressChangedEventArgs e)
        {
            // ProgressPercentage runs from 0 to 100.
            主窗体.网络游戏工具更新进度条.Value = e.ProgressPercentage;
        }
        #endregion
        #region 下载完成
        /// <summary>
        /// Runs when the async download ends. On error both buttons are re-enabled; otherwise a
        /// stale "new" folder is removed first, since extraction refuses existing files, then the
        /// zip is extracted, deleted, copied over the tool folder and the folder removed.
        /// </summary>
        private void 下载完成(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                主窗体.网络游戏工具更新按钮.IsEnabled = true;
                主窗体.网络游戏工具更新按钮.Content = "更新失败";
                主窗体.网络游戏工具打开按钮.IsEnabled = true;
                MessageBox.Show("更新失败:" + e.Error.Message);
            }
            else
            {
                try
                {
                    if (Directory.Exists(主窗体.网络工具路径 + "\\new"))
                    {
                        Directory.Delete(主窗体.网络工具路径 + "\\new", true);
                    }
                    ZipFile.ExtractToDirectory(主窗体.网络工具路径 + "new.zip", 主窗体.网络工具路径 + "\\new");
                    File.Delete(主窗体.网络工具路径 + "new.zip");
                    复制并覆盖文件(主窗体.网络工具路径 + "\\new", 主窗体.网络工具路径);
                    Directory.Delete(主窗体.网络工具路径 + "\\new", true);
                    主窗体.网络游戏工具更新按钮.IsEnabled = false;
                    主窗体.网络游戏工具更新按钮.Content = "更新完毕";
                    主窗体.网络游戏工具打开按钮.IsEnabled = true; 
                }
                catch (Exception ex)
                {
                    主窗体.网络游戏工具更新按钮.IsEnabled = true;
                    主窗体.网络游戏工具更新按钮.Content = "更新失败";
                    主窗体.网络游戏工具打开按钮.IsEnabled = true;
                    MessageBox.Show("更新失败:" + ex.Message);
                }
            }
        }
        #endregion
        #region 打开按钮点击事件
        /// <summary>
        /// Starts the current tool program with its configured 启动项 as the argument string.
        /// </summary>
        private void 网络游戏工具打开按钮_Click(object sender, RoutedEventArgs e)
        {
            System.Diagnostics.Process.Start(主窗体.网络工具打开地址,主窗体.网络工具打开启动项);
        }
        #endregion
        #endregion
        #region 主播主页
        #region 主播列表改变事件
        /// <summary>
        /// The selected index maps to the "主播列表" entry; Yes opens its "地址" in the system browser,
        /// No loads it in the embedded browser.
        /// </summary>
        private void 网络游戏主播列表_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (网络游戏主播列表.SelectedIndex != -1)
            {
                if (MessageBox.Show("是否在浏览器中打开主播页面？\n【软件中不能很好播放视频,推荐在浏览器中打开！】", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    System.Diagnostics.Process.Start(当前游戏主播页Json对象["主播列表"][网络游戏主播列表.SelectedIndex]["地址"].ToString());
                }
                else
                {
                    主播主页.Navigate(当前游戏主播页Json对象["主播列表"][网络游戏主播列表.SelectedIndex]["地址"].ToString());
                }
            }
        }
        #endregion
        #region 浏览器中新开窗口代理
        /// <summary>
        /// Cancels every new-window request from the embedded browser; only an absolute http or
        /// https href of the active element is passed to the system browser, anything else is
        /// dropped.
        /// </summary>
        private void 主播主页_NewWindow(object sender, CancelEventArgs e)
        {
            string 链接地址 = ((System.Windows.Forms.WebBrowser)sender).Document.ActiveElement?.GetAttribute("href");
            if (Uri.TryCreate(链接地址, UriKind.Absolute, out Uri 新窗口地址) && (新窗口地址.Scheme == Uri.UriSchemeHttp || 新窗口地址.Scheme == Uri.UriSchemeHttps))
            {
                System.Diagnostics.Process.Start(新窗口地址.AbsoluteUri);
            }
            e.Cancel = true;
        }
        #endregion
        #endregion
        #region 关闭按钮
        /// <summary>
        /// Close ends this window.
        /// </summary>
        private void Close_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        #endregion
    }
}
