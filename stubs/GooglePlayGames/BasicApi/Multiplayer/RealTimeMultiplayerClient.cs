// Stand-in of the Play Games plug-in's real-time multiplayer client: a quick game is a room of two
// copies of the program, linked by one TCP connection on 127.0.0.1 (never another address).
// Settings: PLAY_GAMES_ROOM_PORT (default 47474), PLAY_GAMES_ROOM_WAIT (seconds a copy looks for
// a peer, default 30), PLAY_GAMES_AVATAR_URL (the player's avatar, none by default).
// Link: a frame is a kind byte and its fields (strings with their UTF-8 length, data with its
// byte count): each side sends Hello (participant id, name, avatar URL or "") once, then Data
// (reliable flag, bytes). Closing the connection is leaving the room.
// The network work runs on background threads; listener callbacks run on the main thread.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using GooglePlayGames.OurUtils;

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class RealTimeMultiplayerClient
    {
        private const byte Hello = 0;
        private const byte Data = 1;

        // One search for a room. Left and Client are shared with the background thread; the
        // other fields change on the main thread only.
        private class Room
        {
            public RealTimeMultiplayerListener Listener;
            public Participant Self;
            public List<Participant> Participants = new List<Participant>();
            public bool Connected;
            public volatile bool Left;
            public TcpClient Client;
            public BinaryWriter Writer;
        }

        private readonly string selfId = "p" + Guid.NewGuid().ToString("N");
        private Room room;

        public void CreateQuickGame(uint minOpponents, uint maxOpponents, uint variant,
                                    RealTimeMultiplayerListener listener)
        {
            PlayGamesHelperObject.CreateObject();
            if (room != null)
            {
                Close(room);
            }
            string avatar = Environment.GetEnvironmentVariable("PLAY_GAMES_AVATAR_URL");
            Room r = new Room();
            r.Listener = listener;
            r.Self = new Participant(selfId, new Player(PlayGamesPlatform.Instance.localUser.userName,
                                                        string.IsNullOrEmpty(avatar) ? null : avatar));
            room = r;
            int port = Setting("PLAY_GAMES_ROOM_PORT", 47474);
            int wait = Setting("PLAY_GAMES_ROOM_WAIT", 30);
            Post(r, () => r.Listener.OnRoomSetupProgress(20));
            Thread thread = new Thread(() => Search(r, port, wait));
            thread.IsBackground = true;
            thread.Start();
        }

        // Both copies list the one that waited first.
        public List<Participant> GetConnectedParticipants()
        {
            return room != null ? new List<Participant>(room.Participants) : new List<Participant>();
        }

        public Participant GetSelf()
        {
            return room != null ? room.Self : null;
        }

        // Does nothing when not connected.
        public void SendMessageToAll(bool reliable, byte[] data)
        {
            if (room == null || !room.Connected)
            {
                return;
            }
            try
            {
                room.Writer.Write(Data);
                room.Writer.Write(reliable);
                room.Writer.Write(data.Length);
                room.Writer.Write(data);
                room.Writer.Flush();
            }
            catch (Exception)
            {
                // The link is gone; its reading thread reports the peer as left.
            }
        }

        // Ends the link or the search; no OnRoomConnected follows.
        public void LeaveRoom()
        {
            if (room == null)
            {
                return;
            }
            Room r = room;
            room = null;
            Close(r);
            PlayGamesPlatform.Log("left the room");
            PlayGamesHelperObject.RunOnGameThread(() => r.Listener.OnLeftRoom());
        }

        private static void Close(Room r)
        {
            lock (r)
            {
                r.Left = true;
                if (r.Client != null)
                {
                    r.Client.Close();
                }
            }
        }

        // Runs the action on the main thread unless the room was left meanwhile.
        private static void Post(Room r, Action action)
        {
            PlayGamesHelperObject.RunOnGameThread(() =>
            {
                if (!r.Left)
                {
                    action();
                }
            });
        }

        private static int Setting(string name, int fallback)
        {
            int value;
            return int.TryParse(Environment.GetEnvironmentVariable(name), out value) && value > 0 ? value : fallback;
        }

        // Background thread: connects to a copy waiting on the port, or else waits there for one,
        // until the room is met or the wait is over.
        private void Search(Room r, int port, int wait)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(wait);
            while (!r.Left && DateTime.UtcNow < end)
            {
                TcpClient client = Connect(port);
                bool waited = client == null;
                if (waited)
                {
                    client = Wait(r, port, end);
                }
                if (client != null && Meet(r, client, waited))
                {
                    return;
                }
            }
            Post(r, () =>
            {
                r.Left = true;
                if (room == r)
                {
                    room = null;
                }
                PlayGamesPlatform.Log("no peer came within " + wait + " s");
                r.Listener.OnRoomConnected(false);
            });
        }

        private static TcpClient Connect(int port)
        {
            TcpClient client = new TcpClient();
            try
            {
                if (client.ConnectAsync(IPAddress.Loopback, port).Wait(1000))
                {
                    return client;
                }
            }
            catch (AggregateException)
            {
                // Refused: no copy waits on the port.
            }
            client.Close();
            return null;
        }

        // Null when the wait is over, the room was left, or another copy took the port meanwhile
        // (the search then connects to it).
        private static TcpClient Wait(Room r, int port, DateTime end)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            try
            {
                listener.Start();
            }
            catch (SocketException)
            {
                Thread.Sleep(100);
                return null;
            }
            Post(r, () => PlayGamesPlatform.Log("waiting for a peer on 127.0.0.1:" + port));
            try
            {
                while (!r.Left && DateTime.UtcNow < end)
                {
                    if (listener.Pending())
                    {
                        return listener.AcceptTcpClient();
                    }
                    Thread.Sleep(50);
                }
                return null;
            }
            finally
            {
                listener.Stop();
            }
        }

        // Exchanges hellos, then reads the peer's frames until the link ends. False when the
        // hello failed and the search goes on.
        private bool Meet(Room r, TcpClient client, bool waited)
        {
            BinaryReader reader;
            Participant peer;
            try
            {
                lock (r)
                {
                    if (r.Left)
                    {
                        client.Close();
                        return true;
                    }
                    r.Client = client;
                }
                client.NoDelay = true;
                NetworkStream stream = client.GetStream();
                r.Writer = new BinaryWriter(stream);
                r.Writer.Write(Hello);
                r.Writer.Write(r.Self.ParticipantId);
                r.Writer.Write(r.Self.Player.userName ?? "");
                r.Writer.Write(r.Self.Player.AvatarURL ?? "");
                r.Writer.Flush();
                reader = new BinaryReader(stream);
                if (reader.ReadByte() != Hello)
                {
                    throw new IOException("not a room peer");
                }
                string id = reader.ReadString();
                string name = reader.ReadString();
                string avatar = reader.ReadString();
                peer = new Participant(id, new Player(name, avatar.Length > 0 ? avatar : null));
            }
            catch (Exception)
            {
                // Any failure of the link (closed, refused, not a copy of the program).
                client.Close();
                return r.Left;
            }

            List<Participant> order = waited ? new List<Participant> { r.Self, peer }
                                             : new List<Participant> { peer, r.Self };
            Post(r, () =>
            {
                r.Participants = order;
                r.Connected = true;
                PlayGamesPlatform.Log("room connected: " + order[0].Player.userName + " vs " + order[1].Player.userName);
                r.Listener.OnPeersConnected(new[] { peer.ParticipantId });
                r.Listener.OnRoomConnected(true);
            });
            try
            {
                while (reader.ReadByte() == Data)
                {
                    bool reliable = reader.ReadBoolean();
                    int count = reader.ReadInt32();
                    byte[] data = reader.ReadBytes(count);
                    if (data.Length < count)
                    {
                        break;
                    }
                    Post(r, () => r.Listener.OnRealTimeMessageReceived(reliable, peer.ParticipantId, data));
                }
            }
            catch (Exception)
            {
                // The link ended: the peer left, or this copy did.
            }
            client.Close();
            Post(r, () =>
            {
                r.Connected = false;
                r.Participants.Remove(peer);
                PlayGamesPlatform.Log(peer.Player.userName + " left the room");
                r.Listener.OnPeersDisconnected(new[] { peer.ParticipantId });
                r.Listener.OnParticipantLeft(peer);
            });
            return true;
        }
    }
}
