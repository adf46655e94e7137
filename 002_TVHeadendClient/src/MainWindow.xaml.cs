/*
 * Shows a channel list fetched from a server and saves it as an M3U playlist. Server address, port
 * and login come from the config file once, when the window is created. The search button fills
 * the shared ChannelList from the server's JSON reply. The playlist button reads that same list,
 * so a search must succeed before a file can be written.
 */
using Microsoft.Win32;
using ralbelio.Config;
using ralbelio.Net;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Reflection;
using System.Windows;
using System.Windows.Data;

namespace TVHeadendClient
{
    /// <summary>
    /// MainWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MainWindow : Window
    {
        string ServerAddress = AppConfig.GetValueAtConfigFile("SERVER", "");
        string ServerPort = AppConfig.GetValueAtConfigFile("PORT", "");
        string UserId = AppConfig.GetValueAtConfigFile("USER_ID", "");
        string Password = AppConfig.GetValueAtConfigFile("PASSWORD", "");

        List<ChannelEntity> ChannelList = new List<ChannelEntity>();

        public MainWindow()
        {
            InitializeComponent();

            InitializeUI();

            // Stamps the window title with the build time worked out from the assembly version.
            Title = Title + $" (build : {getBuildDateTime().ToString("yyyyMMddHHmmss")})";
        }

        private void InitializeUI()
        {
            ChannelListView.ItemsSource = ChannelList;
            // Only shows the server target; requests build their own URLs from the same four
            // fields.
            txtServerInfo.Text = $"http://{UserId}:{Password}@{ServerAddress}:{ServerPort}";
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            // Clears the old results first, so a failed search leaves the list empty rather than
            // stale.
            ChannelList.Clear();

            var url = $"http://{ServerAddress}:{ServerPort}/api/channel/list";
            var result = string.Empty;

            try
            {
                using (var webClient = new WebClientEx())
                {
                    webClient.UseDefaultCredentials = true;
                    webClient.Credentials = new NetworkCredential(UserId, Password);
                    // Sends the config user ID and password as network credentials with the
                    // request.
                    result = webClient.DownloadString(url);
                }
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }

            if(string.IsNullOrWhiteSpace(result))
            {
                MessageBox.Show("실패하였습니다.");
                return;
            }

            try
            {
                var jObj = JObject.Parse(result);

                var entries = jObj["entries"];
                // The "entries" array is read as a JArray; every element must hold "val" (shown as
                // the name) and "key" (used in the stream URL).
                JArray objArray = JArray.Parse(entries.ToString());

                foreach (JToken channelObj in objArray)
                {
                    var thisObj = (JObject)channelObj;

                    ChannelEntity channel = new ChannelEntity();
                    channel.Name = thisObj["val"].ToString();
                    channel.Key = thisObj["key"].ToString();
                    ChannelList.Add(channel);
                }
            }
            catch(Exception ex)
            {
                // A malformed entry throws partway through the loop, so channels already added are
                // removed again.
                ChannelList.Clear();
                MessageBox.Show(ex.Message);
                return;
            }

            // Sorts the list itself by name, which is the order the playlist file uses.
            ChannelList.Sort(ChannelCompare);

            ICollectionView itemList = CollectionViewSource.GetDefaultView(ChannelListView.ItemsSource);

            // The view shown in the list also orders by name, and by key when names are equal.
            itemList.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
            itemList.SortDescriptions.Add(new SortDescription("Key", ListSortDirection.Ascending));

            MessageBox.Show("채널목록을 가져왔습니다.");
        }

        public int ChannelCompare(ChannelEntity a, ChannelEntity b)
        {
            return a.Name.CompareTo(b.Name);
        }

        private void btnM3u_Click(object sender, RoutedEventArgs e)
        {
            if (ChannelList.Count == 0)
            {
                MessageBox.Show("가져오기를 먼저 실행해주세요.");
                return;
            }

            // Yes puts the user ID and password into every stream URL.
            var authYn = MessageBox.Show("아이디/패스워드를 포함하시겠습니까?", "확인", MessageBoxButton.YesNo) == MessageBoxResult.Yes;

            SaveFileDialog dlg = new SaveFileDialog();
            dlg.FileName = "iptv";
            dlg.DefaultExt = ".m3u";
            dlg.Filter = "Playlist (.m3u)|*.m3u";
            var dialogResult = dlg.ShowDialog();

            if (dialogResult == true)
            {
                string filename = dlg.FileName;
                string text = "#EXTM3U";

                foreach (ChannelEntity channel in ChannelList)
                {
                    // Each channel becomes an "#EXTINF:0,name" line followed by its stream URL
                    // line.
                    text += $"\r\n#EXTINF:0,{channel.Name}";

                    if (authYn)
                    {
                        // The user ID and password are escaped so characters such as ':' or '@' do
                        // not break the URL.
                        text += $"\r\n" + $"http://{Uri.EscapeDataString(UserId)}:{Uri.EscapeDataString(Password)}@{ServerAddress}:{ServerPort}/stream/channel/{channel.Key}";
                    }
                    else
                    {
                        text += $"\r\n" + $"http://{ServerAddress}:{ServerPort}/stream/channel/{channel.Key}";
                    }
                }

                File.WriteAllText(filename, text);

                MessageBox.Show("파일을 생성하였습니다.");
            }
        }

        public static DateTime getBuildDateTime()
        {
            // Takes the text after '=' in the ", Version=a.b.c.d" part of the assembly's full
            // name.
            string version = Assembly.GetExecutingAssembly().FullName.Split(',')[1].Trim().Split('=')[1];
            // The third version number is a day count from 2000-01-01 and the fourth counts
            // 2-second steps. For example, 1.0.7000.12345 gives 2000-01-01 plus 7000 days plus
            // 24690 seconds (6h 51m 30s).
            int day = Convert.ToInt32(version.Split('.')[2]);

            DateTime buildDateTime = new DateTime(2000, 1, 1);
            buildDateTime = buildDateTime.AddDays(day);

            int seconds = Convert.ToInt32(version.Split('.')[3]);
            seconds *= 2;
            buildDateTime = buildDateTime.AddSeconds(seconds);

            System.Globalization.DaylightTime daylightTime = TimeZone.CurrentTimeZone.GetDaylightChanges(buildDateTime.Year);
            // If that time falls inside the local daylight-saving period, the daylight shift is
            // added.
            if (TimeZone.IsDaylightSavingTime(buildDateTime, daylightTime))
            {
                buildDateTime = buildDateTime.Add(daylightTime.Delta);
            }

            return buildDateTime;
        }
    }
}
