/*
 * Checks the message layer three ways: Pack/Unpack byte round trips, the ToString text form read
 * back by DefaultParse, and TcpEndPoint framing over a loopback socket. MakeEnemyData builds one
 * message for the round-trip tests, and AssertSameEnemyData compares two copies field by field.
 * The socket test plays the server by hand with TcpListener and drives the client with Pump. Pump
 * calls Think in a loop until the events being waited for have fired.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Collections.Generic;
using System.Diagnostics;
using TELRELIN.Network;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using Xunit;

namespace TELRELIN.Tests
{
    /// <summary>
    /// The network core: packing rules, the text form, and framing over a real loopback socket.
    /// </summary>
    public class NetworkCoreTests
    {
        static M2C_GetPVPEnemyData MakeEnemyData()
        {
            // The values cover a negative result, a uint above int.MaxValue, a long wider than 32
            // bits, an array and both nested records, so any sign or width loss in packing shows
            // in the comparison.
            M2C_GetPVPEnemyData m = new M2C_GetPVPEnemyData();
            m.nResult = -2;
            m.pMsg = "ok";
            m.nPlayerRank = 26;
            m.nEnemyRank = 7;
            m.uEnemyPecu = 0xfffffff0u;
            m.pEnemyName = "Fenia";
            m.uEnemyAdventurerID = new uint[] { 1, 500, 7 };
            m.playerPVPData.lPlayerID = 1234567890123L;
            m.playerPVPData.pName = "me";
            m.playerPVPData.cPVPTimes = 3;
            m.enemyPVPData.uScore = 99;
            m.enemyPVPData.pName = "them";
            return m;
        }

        static void AssertSameEnemyData(M2C_GetPVPEnemyData a, M2C_GetPVPEnemyData b)
        {
            Assert.Equal(a.nResult, b.nResult);
            Assert.Equal(a.pMsg, b.pMsg);
            Assert.Equal(a.nPlayerRank, b.nPlayerRank);
            Assert.Equal(a.nEnemyRank, b.nEnemyRank);
            Assert.Equal(a.uEnemyPecu, b.uEnemyPecu);
            Assert.Equal(a.pEnemyName, b.pEnemyName);
            Assert.Equal(a.uEnemyAdventurerID, b.uEnemyAdventurerID);
            Assert.Equal(a.playerPVPData.lPlayerID, b.playerPVPData.lPlayerID);
            Assert.Equal(a.playerPVPData.pName, b.playerPVPData.pName);
            Assert.Equal(a.playerPVPData.cPVPTimes, b.playerPVPData.cPVPTimes);
            Assert.Equal(a.enemyPVPData.uScore, b.enemyPVPData.uScore);
            Assert.Equal(a.enemyPVPData.pName, b.enemyPVPData.pName);
        }

        [Fact]
        public void MessagePacksAndUnpacksToTheSameValues()
        {
            M2C_GetPVPEnemyData sent = MakeEnemyData();
            sent.Pack();

            // The protocol ID is read from the packed bytes alone, before a message type is chosen
            // to unpack into.
            Assert.Equal(ProtocolID.M2C_GetPVPEnemyData, ProtocolBase.UnpackProtocolID(sent.Data));
            M2C_GetPVPEnemyData got = new M2C_GetPVPEnemyData();
            got.Unpack(sent.Data);

            AssertSameEnemyData(sent, got);
            // UnpackedIndex equal to the length shows that Unpack consumed every byte, with none
            // left over.
            Assert.Equal(sent.Data.Length, got.UnpackedIndex);
        }

        [Fact]
        public void BytesAndBoolsTakeTwoBytesAndArraysCarryAFourByteCount()
        {
            C2M_BattleResult sent = new C2M_BattleResult();
            sent.cOrders = new byte[] { 1, 255 };
            sent.bCosmosMode = true;
            sent.Pack();

            // ID 4 + count 4 + two bytes of 2 + bool 2
            Assert.Equal(4 + 4 + 2 * 2 + 2, sent.Data.Length);
            C2M_BattleResult got = new C2M_BattleResult();
            got.Unpack(sent.Data);
            Assert.Equal(sent.cOrders, got.cOrders);
            Assert.True(got.bCosmosMode);

            // A message packed with its array left null unpacks to an empty array, not to null.
            C2M_ItemEquips nullArray = new C2M_ItemEquips();
            nullArray.Pack();
            C2M_ItemEquips empty = new C2M_ItemEquips();
            empty.Unpack(nullArray.Data);
            Assert.Empty(empty.lItemUniqueID);
        }

        [Fact]
        public void TextFormParsesBack()
        {
            M2C_GetPVPEnemyData sent = MakeEnemyData();
            string text = sent.ToString();

            M2C_GetPVPEnemyData got = new M2C_GetPVPEnemyData();
            string p = text;
            // DefaultParse consumes the text through ref. An empty remainder means the whole
            // string was read, and rendering the parsed copy must give back the same text.
            Assert.True(got.DefaultParse(ref p));
            Assert.Equal(string.Empty, p);
            AssertSameEnemyData(sent, got);
            Assert.Equal(text, got.ToString());
        }

        [Fact]
        public void RecordArrayRoundTrips()
        {
            A2M_GetAllPVPInfo sent = new A2M_GetAllPVPInfo();
            // Both records from MakeEnemyData in one array, checked after a binary round trip and
            // after a text round trip.
            sent.allPVPInfo = new M2C_DB_PVPINFO_DATA[] { MakeEnemyData().playerPVPData, MakeEnemyData().enemyPVPData };
            sent.Pack();
            A2M_GetAllPVPInfo unpacked = new A2M_GetAllPVPInfo();
            unpacked.Unpack(sent.Data);
            A2M_GetAllPVPInfo parsed = new A2M_GetAllPVPInfo();
            string p = sent.ToString();
            Assert.True(parsed.DefaultParse(ref p));

            foreach (A2M_GetAllPVPInfo got in new[] { unpacked, parsed })
            {
                Assert.Equal(2, got.allPVPInfo.Length);
                Assert.Equal("me", got.allPVPInfo[0].pName);
                Assert.Equal(1234567890123L, got.allPVPInfo[0].lPlayerID);
                Assert.Equal(99u, got.allPVPInfo[1].uScore);
            }
        }

        [Fact]
        public void SplitAndJoinedPacketsArriveWhole()
        {
            // Port 0 lets the OS pick a free port, which is read back from LocalEndpoint.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            ushort port = (ushort)((IPEndPoint)listener.LocalEndpoint).Port;

            TcpEndPoint net = new TcpEndPoint();
            List<ConnectedResult> connected = new List<ConnectedResult>();
            List<byte[]> received = new List<byte[]>();
            net.Connected += (s, e) => connected.Add(e.result);
            net.BinaryReceived += (s, e) => received.Add(e.binary);
            net.StartConnect("127.0.0.1", port, 3000);

            using (TcpClient server = listener.AcceptTcpClient())
            {
                server.NoDelay = true;
                NetworkStream stream = server.GetStream();
                // The client is pumped until Connected has reported a result, and that result must
                // be OK.
                Pump(net, () => connected.Count > 0);
                Assert.Equal(ConnectedResult.OK, connected[0]);

                M2C_GetPVPEnemyData first = MakeEnemyData();
                first.Pack();
                byte[] frame = PacketFraming.Frame(first.Data);
                // One packet in two reads.
                stream.Write(frame, 0, 7);
                stream.Flush();
                // After 200 ms of pumping with only the first 7 bytes sent, no packet may have
                // arrived, because the client must hold a partial frame until the rest comes.
                Pump(net, () => false, 200);
                Assert.Empty(received);
                stream.Write(frame, 7, frame.Length - 7);
                Pump(net, () => received.Count == 1);

                // Two packets in one read.
                C2M_BattleResult second = new C2M_BattleResult();
                second.cOrders = new byte[] { 9 };
                second.Pack();
                // Two frames back to back in one write, the first message again and then the
                // second; they must come out as two packets, making three in all.
                byte[] both = new byte[frame.Length + PacketFraming.Frame(second.Data).Length];
                Buffer.BlockCopy(frame, 0, both, 0, frame.Length);
                Buffer.BlockCopy(PacketFraming.Frame(second.Data), 0, both, frame.Length, both.Length - frame.Length);
                stream.Write(both, 0, both.Length);
                Pump(net, () => received.Count == 3);

                Assert.Equal(first.Data, received[0]);
                Assert.Equal(first.Data, received[1]);
                Assert.Equal(second.Data, received[2]);

                // The client's own sends arrive framed the same way.
                Assert.Equal(NetworkError.SUCCESS, net.SendProtocol(second));
                // ReadPacket strips the frame on the server side, so the payload must equal the
                // packed bytes.
                Assert.Equal(second.Data, PacketFraming.ReadPacket(stream));
            }
            // Think after CloseConnect lets the client process the close before the listener
            // stops.
            net.CloseConnect();
            net.Think();
            listener.Stop();
        }

        static void Pump(TcpEndPoint net, Func<bool> done, int ms = 3000)
        {
            Stopwatch sw = Stopwatch.StartNew();
            // Stops when done() holds or ms elapses. A timeout is silent, so the assertions after
            // the call are what report it.
            while (!done() && sw.ElapsedMilliseconds < ms)
            {
                net.Think();
                System.Threading.Thread.Sleep(5);
            }
        }
    }
}
