/*
 * Runs the patch step against a small HTTP server on loopback and checks what the client does with
 * what it gets. PatchServer serves version.txt and zip bundles by file name and records every
 * request in order, which several tests compare exactly. Start-up with patched tables runs in a
 * child Player process through RunPlayer, which is fed commands on stdin. That run is checked
 * through its combined output, exit code and log folder. The in-process test instead instantiates
 * the patcher with local tables and restores every global it changes. The last test reads the
 * day's log file written while the harness logged in.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using TELRELIN.GameData;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace TELRELIN.Tests
{
    /// <summary>
    /// Patching (P1) and logging (P6). The tables cannot be loaded twice in one process, so a run
    /// with the patch's tables (g_SettingType=Patch) is a child Player process fed stdin commands;
    /// in this process the patcher runs with the local tables, which it leaves alone.
    /// </summary>
    public class PatchJobTests : IClassFixture<GameHarness>
    {
        /// <summary>The protocol version the client was built for (C2A_Login.uVersion), as version.txt writes it.</summary>
        const string ProtocolVersion = "33ab9619";

        readonly GameHarness m_Game;

        public PatchJobTests(GameHarness game)
        {
            m_Game = game;
        }

        [Fact]
        public void PatchedStartLoadsTheSettingBundlesTablesAndLogsIn()
        {
            // A server of its own, so that the new account stays out of the harness's store.
            GameServer.Server server = new GameServer.Server();
            // A server of its own, whose AccountPort is written into the setting bundle so the
            // patched connection row points at it.
            server.Start(0, 0);
            using PatchServer web = new PatchServer(ProtocolVersion + "\t0", SettingBundle("Patched server", server.AccountPort), ("headphoto", HeadphotoBundle()));
            string dir = NewFolder();

            (int code, string output) = RunPlayer(web, dir, "show",
                "call TitleControll OpenServerMenu",
                "call ServerSet ServerSelect",
                "call TitleControll TitleClick",
                "type CreateCharacterControll m_CreateName Patched",
                "call CreateCharacterControll CheckNameRepeat",
                "call SelectServantControll SelectWitch",
                "call SelectServantControll TipOpen",
                "call SelectServantControll TipEnter",
                "call SelectAdventurerControll SelectAdventurer 1001 m_AdventurerList",
                "call SelectAdventurerControll SelectAdventurerEnter",
                "call SelectAdventurerControll TipEnter",
                "wait 2",
                "show");
            server.Stop();

            Assert.Equal(0, code);
            // The exact request order: the version list first, then the setting bundle, then
            // headphoto.
            Assert.Equal(new[] { "version.txt", "setting", "headphoto" }, web.Requests.ToArray());
            Assert.Contains("/TitleWnd(Clone)/m_ServerNow label: Patched server\n", output);
            // String 208 of the string table must not appear, since the header's version equals
            // ProtocolVersion; the mismatch test expects it once.
            Assert.DoesNotContain(_GAMEDATA_<uint, _STRINGDATA_>.GetData(208).pString, output);
            Assert.Contains("/MainScreen(Clone)/m_MainName label: Patched\n", output);
            Assert.Contains("[Notice] ", ReadLogs(dir));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void ProtocolVersionMismatchSendsThePlayerToTheStore()
        {
            using PatchServer web = new PatchServer("1\t0", SettingBundle("Patched server", ClosedPort()));
            string dir = NewFolder();

            (int code, string output) = RunPlayer(web, dir, "show", "call CommonAskWnd EnterClick", "show");

            // The header's version "1" differs from ProtocolVersion. The closed port means no
            // login can succeed, and the output must hold string 208 exactly once.
            Assert.Equal(1, Count(output, "/CommonAskWnd(Clone)/m_ContentLabel label: " + _GAMEDATA_<uint, _STRINGDATA_>.GetData(208).pString + "\n"));
            // Accepting the dialog prints the OpenURL call for GetExecutableURL(1), and the child
            // then exits with a non-zero code.
            Assert.Contains("Application.OpenURL: " + Native.GetExecutableURL(1), output);
            Assert.NotEqual(0, code);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void MaintenanceFlagTurnsAFailedLoginIntoTheMaintenanceNotice()
        {
            using PatchServer web = new PatchServer(ProtocolVersion + "\t1", SettingBundle("Patched server", ClosedPort()));
            string dir = NewFolder();
            // A saved account in the prefs file lets TitleClick try to log in, and that login
            // fails on the closed port.
            File.WriteAllText(Path.Combine(dir, "prefs.txt"), "s\tAccount\tsaved-account\n");

            (int code, string output) = RunPlayer(web, dir, "call TitleControll TitleClick", "wait 1", "show", "call CommonAskWnd EnterClick", "show");

            // With the header's second field set to 1, the failed login shows string 247 once, in
            // place of any other error dialog.
            Assert.Equal(1, Count(output, "/CommonAskWnd(Clone)/m_ContentLabel label: " + _GAMEDATA_<uint, _STRINGDATA_>.GetData(247).pString + "\n"));
            Assert.NotEqual(0, code);
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// With local tables the setting bundle is not fetched (the tables stay as loaded); the
        /// header's fields are read, and the other bundles are mounted by name so that LoadObject
        /// takes the prefab from the bundle named after the path's folder.
        /// </summary>
        [Fact]
        public void PatcherMountsBundlesThatLoadObjectFinds()
        {
            using PatchServer web = new PatchServer(ProtocolVersion.ToUpper() + "\t1", SettingBundle("Patched server", 1), ("headphoto", HeadphotoBundle()));
            // WWW_HOST, the patch type and the setting type are process-wide, so each one is saved
            // here and put back in the finally block.
            string host = Environment.GetEnvironmentVariable("WWW_HOST");
            Environment.SetEnvironmentVariable("WWW_HOST", "127.0.0.1:" + web.Port);
            GData.gameMainObject.g_PatchType = GData.PatchType.TW_ANDROID;
            // Local tables (a later harness boot runs with Patch), so the setting bundle is not reloaded.
            GData.SettingType setting = GData.gameMainObject.g_SettingType;
            GData.gameMainObject.g_SettingType = GData.SettingType.LOCAL_TW;
            GameObject go = null;
            try
            {
                go = (GameObject)Object.Instantiate(GData.dataLoadManager.LoadObject("THSGUIEx/TitleWnd/PatchMainObject"));
                PatcherMainObject patcher = go.GetComponent<PatcherMainObject>();
                m_Game.WaitFor(() => patcher.m_UpdateSucess);

                // The header is sent upper-case but read back equal to the lower-case constant;
                // the maintenance field reads as 1.
                Assert.Equal(ProtocolVersion, patcher.m_ProtocolVersion);
                Assert.Equal(1, patcher.m_nIsMaintain);
                // No "setting" request, because local tables leave the setting bundle unfetched.
                Assert.Equal(new[] { "version.txt", "headphoto" }, web.Requests.ToArray());
                AssetBundle bundle = GData.dataLoadManager.m_AssetBundles["headphoto"];
                GameObject loaded = GData.dataLoadManager.LoadObject("Data/headphoto/headphoto");
                // LoadObject must return the bundle's prefab instance, not the one from Resources.
                Assert.Same(bundle.Load("Data/headphoto/headphoto.prefab", typeof(GameObject)), loaded);
                Assert.NotSame(Resources.Load("Data/headphoto/headphoto", typeof(GameObject)), loaded);
            }
            finally
            {
                GData.gameMainObject.g_PatchType = GData.PatchType.NONE;
                GData.gameMainObject.g_SettingType = setting;
                Environment.SetEnvironmentVariable("WWW_HOST", host);
                // The bundles mounted here are unmounted so later tests load from Resources again;
                // the short wait gives Unity's deferred Destroy a frame to run.
                GData.dataLoadManager.UnmountAll();
                if (go != null)
                    Object.Destroy(go);
                m_Game.Run("wait 0.1");
            }
        }

        /// <summary>
        /// The network task's notice of the login connection (written while the harness logged in)
        /// is in persistentDataPath/logs/yyyyMMdd.log, stamped after this process started.
        /// </summary>
        [Fact]
        public void NetworkTaskNoticeLandsInTheLogFile()
        {
            // The log file name is today's date, so the test looks only at the current day's file.
            string file = Path.Combine(Application.persistentDataPath, "logs", DateTime.Now.ToString("yyyyMMdd") + ".log");
            // One second of slack before the process start, so a stamp from the start's own second
            // still counts.
            DateTime started = Process.GetCurrentProcess().StartTime.AddSeconds(-1);

            bool found = false;
            foreach (string line in File.ReadAllLines(file))
            {
                Match m = Regex.Match(line, @"^\[Notice\] (.+) OnConnect:OK$");
                // Any single matching line stamped after the start is enough; the line's stamp is
                // parsed in the current culture.
                found |= m.Success && DateTime.Parse(m.Groups[1].Value, CultureInfo.CurrentCulture) >= started;
            }
            Assert.True(found, file);
        }

        static int Count(string text, string part)
        {
            // Counts the occurrences of a non-empty part by how much removing them shortens the
            // text: "abab" with "ab" gives (4 − 0) / 2 = 2.
            return (text.Length - text.Replace(part, string.Empty).Length) / part.Length;
        }

        static string NewFolder()
        {
            // A fresh, uniquely named temp folder serves as the child's working directory, prefs
            // file location and persistent folder, and the caller deletes it.
            string dir = Path.Combine(Path.GetTempPath(), "telrelin-patch-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        static string ReadLogs(string dir)
        {
            // Concatenates every .log file under the child's persistent/logs folder; a missing
            // folder gives an empty string.
            string logs = Path.Combine(dir, "persistent", "logs");
            StringBuilder sb = new StringBuilder();
            if (Directory.Exists(logs))
                foreach (string f in Directory.GetFiles(logs, "*.log"))
                    sb.Append(File.ReadAllText(f));
            return sb.ToString();
        }

        static int ClosedPort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            // The port the OS gave the listener, returned after the listener stops, so nothing
            // listens on it right after.
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>
        /// The Player as a child process with patch type TW_ANDROID and the patch's tables, its
        /// patch address pointed at the web server, fed the commands; stdout and stderr together.
        /// </summary>
        static (int, string) RunPlayer(PatchServer web, string dir, params string[] commands)
        {
            ProcessStartInfo psi = new ProcessStartInfo("dotnet")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                WorkingDirectory = dir,
            };
            psi.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Player.dll"));
            psi.ArgumentList.Add("g_PatchType=TW_ANDROID");
            psi.ArgumentList.Add("g_SettingType=Patch");
            psi.Environment["WWW_HOST"] = "127.0.0.1:" + web.Port;
            psi.Environment["PLAYERPREFS_FILE"] = Path.Combine(dir, "prefs.txt");
            using Process p = Process.Start(psi);
            // Both pipes are read asynchronously before stdin is written, so the child cannot
            // block on a full output pipe while the test waits.
            var output = p.StandardOutput.ReadToEndAsync();
            var error = p.StandardError.ReadToEndAsync();
            // The commands run one per line, followed by quit, and closing stdin ends the input.
            p.StandardInput.Write(string.Join("\n", commands) + "\nquit\n");
            p.StandardInput.Close();
            // After 60 seconds the child is killed and the test fails with what it had printed.
            if (!p.WaitForExit(60000))
            {
                p.Kill();
                Assert.Fail("the Player did not end: " + output.Result);
            }
            // stdout then stderr, appended rather than interleaved.
            return (p.ExitCode, output.Result + error.Result);
        }

        /// <summary>
        /// The setting bundle: the shipped table XML, its connection row named and pointed at the
        /// given account port.
        /// </summary>
        static (string, byte[]) SettingBundle(string serverName, int port)
        {
            Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
            foreach (string f in Directory.GetFiles(Path.Combine(Application.ResourcesPath, "setting"), "*.xml"))
            {
                string text = File.ReadAllText(f);
                if (Path.GetFileName(f) == "connection.xml")
                {
                    // Only connection.xml is changed: its connection_name and connection_port
                    // attributes are rewritten, and every other XML is copied as it is.
                    text = Regex.Replace(text, "connection_name=\"[^\"]*\"", "connection_name=\"" + serverName + "\"");
                    text = Regex.Replace(text, "connection_port=\"\\d+\"", "connection_port=\"" + port + "\"");
                }
                files[Path.GetFileName(f)] = Encoding.UTF8.GetBytes(text);
            }
            return ("setting", Zip(files));
        }

        static byte[] HeadphotoBundle()
        {
            return Zip(new Dictionary<string, byte[]> { { "Data/headphoto/headphoto.prefab", new byte[0] } });
        }

        static byte[] Zip(Dictionary<string, byte[]> files)
        {
            MemoryStream ms = new MemoryStream();
            // leaveOpen keeps the MemoryStream usable after the archive is disposed, and disposing
            // writes the zip's central directory, so ToArray must come after the using.
            using (ZipArchive zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
                foreach (KeyValuePair<string, byte[]> kv in files)
                    using (Stream s = zip.CreateEntry(kv.Key).Open())
                        s.Write(kv.Value, 0, kv.Value.Length);
            return ms.ToArray();
        }

        /// <summary>
        /// The patch server: version.txt (the header line, then one line per bundle: version,
        /// file name, size, md5) and the bundles, served by file name on a free loopback port.
        /// </summary>
        sealed class PatchServer : IDisposable
        {
            readonly HttpListener m_Listener = new HttpListener();
            readonly Dictionary<string, byte[]> m_Files = new Dictionary<string, byte[]>();
            public readonly ConcurrentQueue<string> Requests = new ConcurrentQueue<string>();
            public int Port { get; }

            public PatchServer(string header, params (string name, byte[] data)[] bundles)
            {
                StringBuilder version = new StringBuilder(header + "\n");
                foreach ((string name, byte[] data) in bundles)
                {
                    // One version.txt line per bundle, holding a fixed version, the name, the byte
                    // size, and "-" in the md5 column.
                    version.Append("1.0.0.0.1\t" + name + "\t" + data.Length + "\t-\n");
                    m_Files[name] = data;
                }
                m_Files["version.txt"] = Encoding.UTF8.GetBytes(version.ToString());
                // The listener takes a port just released by ClosedPort and serves only on
                // 127.0.0.1.
                Port = ClosedPort();
                m_Listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
                m_Listener.Start();
                m_Listener.BeginGetContext(Serve, null);
            }

            void Serve(IAsyncResult result)
            {
                HttpListenerContext context;
                try
                {
                    context = m_Listener.EndGetContext(result);
                    // The next wait is armed before this request is handled, so requests keep
                    // being accepted. Once the listener is closed, EndGetContext throws and the
                    // loop ends here.
                    m_Listener.BeginGetContext(Serve, null);
                }
                catch (Exception)
                {
                    return;
                }
                // Files are served by the last path segment only, and every request name is queued
                // before it is answered, giving the order the tests compare.
                string name = context.Request.Url.AbsolutePath.Substring(context.Request.Url.AbsolutePath.LastIndexOf('/') + 1);
                Requests.Enqueue(name);
                if (m_Files.TryGetValue(name, out byte[] data))
                    context.Response.OutputStream.Write(data, 0, data.Length);
                else
                    context.Response.StatusCode = 404;
                context.Response.Close();
            }

            public void Dispose()
            {
                m_Listener.Close();
            }
        }
    }
}
