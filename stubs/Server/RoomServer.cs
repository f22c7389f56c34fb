// Server stand-in (the game's real server is not rebuilt): the duel's room server, on the Photon stand-in's wire format (PhotonWire).
//
// A client connects (Connect -> Connected), then sends operations whose codes are the client's MSG_TYPE values:
//   1 REQ_JOIN_ROOM {0 uid, 1 byte[] heroes, 2 session (from REQ_START_PVP), 3 mode, 4 team, 5 int[] weapons, 6 int[] skins}
//     -> event 14 REC_ROOM_STATE with the player alone (the client shows "matching"); when a second player who asked
//        for a real match is waiting: 21 REC_MATCH_RESULT 1 and 14 REC_ROOM_STATE with both (Waiting) to both;
//        when nobody comes within MatchWaitSeconds (or the player did not ask for a real match): 21 REC_MATCH_RESULT 0
//        (the client then fights a robot from REQ_ROBOT on its own).
//   13 REQ_ROOM_READY {0 uid}: when both are ready -> 14 (both Ready, playing) and 16 REC_START_BATTLE {0 int[] uids,
//     1 byte[] heroes, 2 int[] weapons, 3 int[] skins} with each side's next hero.
//   3/5/7 moves, move ends and skill starts -> 4/6/8 with the same values, to both players.
//   11 REQ_CHAR_ATTACK -> 12 REC_ATTACK {0 uid, 1 hero, 2 health left, 3 damage, 4 attacker uid, 5 attacker hero, 6 skill}
//     to both; health is kept per hero (first seen = the attacker's view of it). At 0: 18 REC_CHAR_DEAD and
//     30 REC_THIS_KOF_ROUND_OVER {0 winner, 1 flag 0}; a round also ends after RoundSeconds (flag 2, more health wins).
//     The side that lost three heroes loses: 20 REC_GAME_OVER {0 winner, 1 loser, 2 flag, 3 win add, 4 lose add}, then 30.
//   23 REQ_ADD_BUFF {0 int[] uids, 1 byte[] heroes, 2 type, 3 param} -> 24 REC_ADD_BUFF per hero, to both.
//   9 REQ_LEAVE_ROOM, or a dropped connection, during a duel: the other side wins (flag 1), 10 REC_LEAVE_ROOM to it.
// Values go out boxed with the exact types the client's Rec* classes unbox.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ExitGames.Client.Photon;
using Newtonsoft.Json;

namespace Server
{
    public class RoomServer
    {
        private class Player
        {
            public Stream Stream;
            public TcpClient Client;
            public int Uid;
            public string Name;
            public int Point;
            public byte[] Heroes;
            public int[] Stars;
            public int[] Weapons;
            public int[] Skins;
            public int State;              // RoomUserState: 1 waiting, 2 ready, 3 playing
            public int Lost;               // heroes lost = index of the next hero
            public bool MatchReal;
            public DateTime Deadline;
            public Room Room;
        }

        private class Room
        {
            public Player[] P = new Player[2];
            public bool Running;
            public bool Over;
            public DateTime RoundEnd;
            public Dictionary<long, int[]> Health = new Dictionary<long, int[]>();   // uid<<8|hero -> [left, max]
        }

        private readonly GameServer _server;
        private readonly object _gate;   // the server state: one lock for the web requests and the rooms
        private readonly Dictionary<string, KeyValuePair<int, bool>> _sessions = new Dictionary<string, KeyValuePair<int, bool>>();
        private readonly List<Player> _waiting = new List<Player>();
        private readonly List<Player> _all = new List<Player>();
        private TcpListener _listener;
        private Timer _timer;
        private volatile bool _stopping;

        public double MatchWaitSeconds = 10;     // the client gives up after 20 s
        public double NoMatchDelaySeconds = 1;   // before the robot answer when no real match was asked for
        public double RoundSeconds = 70;         // the client's 4 s count down + 64 s fight, and some slack

        public int Port { get; private set; }

        internal RoomServer(GameServer server)
        {
            _server = server;
            _gate = server.State;
        }

        internal void Start(int port)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            new Thread(Accept) { IsBackground = true, Name = "RoomServer" }.Start();
            _timer = new Timer(_ => Tick(), null, 200, 200);
        }

        internal void Stop()
        {
            _stopping = true;
            _timer?.Dispose();
            _listener?.Stop();
            lock (_gate)
            {
                foreach (Player p in _all.ToList())
                {
                    p.Client.Dispose();
                }
            }
        }

        internal void AddSession(string session, int uid, bool matchReal)
        {
            lock (_gate)
            {
                _sessions[session] = new KeyValuePair<int, bool>(uid, matchReal);
            }
        }

        private void Accept()
        {
            while (!_stopping)
            {
                TcpClient c;
                try
                {
                    c = _listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                c.NoDelay = true;
                var p = new Player { Client = c, Stream = c.GetStream() };
                new Thread(() => Serve(p)) { IsBackground = true, Name = "RoomPlayer" }.Start();
            }
        }

        private void Serve(Player p)
        {
            lock (_gate)
            {
                _all.Add(p);
            }
            try
            {
                PhotonWire.Message m;
                while ((m = PhotonWire.Read(p.Stream)) != null && m.Kind != PhotonWire.Disconnect)
                {
                    if (m.Kind == PhotonWire.Connect)
                    {
                        Send(p, new PhotonWire.Message { Kind = PhotonWire.Connected });
                    }
                    else if (m.Kind == PhotonWire.Operation)
                    {
                        lock (_gate)
                        {
                            try
                            {
                                Operation(p, m.Code, m.Parameters);
                            }
                            catch (Exception e) when (e is InvalidCastException || e is KeyNotFoundException || e is NullReferenceException || e is IndexOutOfRangeException)
                            {
                                _server.Log?.Invoke("room: bad operation " + m.Code + ": " + e.Message);
                            }
                        }
                    }
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidDataException || e is EndOfStreamException || e is SocketException)
            {
            }
            lock (_gate)
            {
                _all.Remove(p);
                Leave(p);
            }
            p.Client.Dispose();
        }

        private void Operation(Player p, byte code, Dictionary<byte, object> q)
        {
            Room r = p.Room;
            switch (code)
            {
                case 1:
                    Join(p, q);
                    break;
                case 13:
                    if (r != null && !r.Over && !r.Running)
                    {
                        p.State = 2;
                        if (r.P.All(x => x.State == 2))
                        {
                            StartRound(r);
                        }
                    }
                    break;
                case 3:
                case 5:
                case 7:
                    if (r != null)
                    {
                        ToBoth(r, (byte)(code + 1), q);
                    }
                    break;
                case 11:
                    if (r != null && r.Running)
                    {
                        Attack(r, q);
                    }
                    break;
                case 23:
                    if (r != null)
                    {
                        var uids = q[0] as int[];
                        var heroes = q[1] as byte[];
                        for (int i = 0; uids != null && heroes != null && i < Math.Min(uids.Length, heroes.Length); i++)
                        {
                            ToBoth(r, 24, new Dictionary<byte, object> { { 0, uids[i] }, { 1, heroes[i] }, { 2, q[2] }, { 3, q[3] } });
                        }
                    }
                    break;
                case 9:
                    Leave(p);
                    break;
            }
        }

        private void Join(Player p, Dictionary<byte, object> q)
        {
            Leave(p);
            p.Uid = (int)q[0];
            p.Heroes = (byte[])q[1];
            p.Weapons = q.ContainsKey(5) && q[5] is int[] ? (int[])q[5] : new int[3];
            p.Skins = q.ContainsKey(6) && q[6] is int[] ? (int[])q[6] : new int[3];
            KeyValuePair<int, bool> s;
            p.MatchReal = !(q[2] is string) || !_sessions.TryGetValue((string)q[2], out s) || s.Value;
            p.Stars = new int[p.Heroes.Length];
            lock (_server.State)
            {
                User u = _server.State.Find(p.Uid);
                p.Name = u != null ? u.Name : "";
                p.Point = u != null ? u.PvpPoint : 0;
                for (int i = 0; i < p.Heroes.Length; i++)
                {
                    TeamCard c = u != null && u.Pvp != null ? u.Pvp.FirstOrDefault(x => x.CardId == p.Heroes[i]) : null;
                    p.Stars[i] = c != null ? Math.Max(1, c.CardStar) : 1;
                }
            }
            p.State = 1;
            p.Lost = 0;
            RoomState(p, new[] { p }, 0);
            Player other = p.MatchReal ? _waiting.FirstOrDefault(x => x.Uid != p.Uid && x.MatchReal) : null;
            if (other == null)
            {
                p.Deadline = DateTime.UtcNow.AddSeconds(p.MatchReal ? MatchWaitSeconds : NoMatchDelaySeconds);
                _waiting.Add(p);
                return;
            }
            _waiting.Remove(other);
            var r = new Room();
            r.P[0] = other;
            r.P[1] = p;
            foreach (Player x in r.P)
            {
                x.Room = r;
                x.State = 1;
                Event(x, 21, new Dictionary<byte, object> { { 0, (byte)1 } });
            }
            foreach (Player x in r.P)
            {
                RoomState(x, r.P, 0);
            }
        }

        private void RoomState(Player to, Player[] ps, byte playing)
        {
            var infos = ps.Select((x, i) => new
            {
                UserId = x.Uid,
                UserState = x.State,
                FightTeam = i,
                CharacterId = x.Heroes,
                WeaponIds = x.Weapons,
                SkinIds = x.Skins,
                NickName = x.Name,
                AttackNetwork = 0,
                DefenceNetwork = 0,
                HealthNetwork = 0,
                CharacterStars = x.Stars,
                Point = x.Point
            }).ToArray();
            Event(to, 14, new Dictionary<byte, object> { { 0, to.Uid }, { 1, (byte)2 }, { 2, playing }, { 3, JsonConvert.SerializeObject(infos) } });
        }

        private void StartRound(Room r)
        {
            r.Running = true;
            r.Health.Clear();
            r.RoundEnd = DateTime.UtcNow.AddSeconds(RoundSeconds);
            foreach (Player x in r.P)
            {
                x.State = 3;
            }
            foreach (Player x in r.P)
            {
                RoomState(x, r.P, 1);
            }
            ToBoth(r, 16, new Dictionary<byte, object>
            {
                { 0, r.P.Select(x => x.Uid).ToArray() },
                { 1, r.P.Select(x => x.Heroes[Math.Min(x.Lost, x.Heroes.Length - 1)]).ToArray() },
                { 2, r.P.Select(x => x.Weapons[Math.Min(x.Lost, x.Weapons.Length - 1)]).ToArray() },
                { 3, r.P.Select(x => x.Skins[Math.Min(x.Lost, x.Skins.Length - 1)]).ToArray() }
            });
        }

        private void Attack(Room r, Dictionary<byte, object> q)
        {
            int uid = (int)q[0];
            byte hero = (byte)q[2];
            int damage = (int)q[6];
            long key = ((long)uid << 8) | hero;
            int[] h;
            int seen = q.ContainsKey(12) ? (int)q[12] : 0;
            if (!r.Health.TryGetValue(key, out h) && seen > 0)
            {
                h = r.Health[key] = new[] { seen, seen };
            }
            int left = h != null ? h[0] = Math.Max(0, Math.Min(h[1], h[0] + damage)) : Math.Max(0, seen + damage);
            ToBoth(r, 12, new Dictionary<byte, object> { { 0, uid }, { 1, hero }, { 2, left }, { 3, damage }, { 4, q[1] }, { 5, q[3] }, { 6, q[4] } });
            if (h != null && left == 0)
            {
                ToBoth(r, 18, new Dictionary<byte, object> { { 0, uid }, { 1, hero } });
                Player loser = r.P.FirstOrDefault(x => x.Uid == uid);
                if (loser != null)
                {
                    RoundOver(r, r.P[0] == loser ? r.P[1] : r.P[0], 0);
                }
            }
        }

        private void RoundOver(Room r, Player winner, byte flag)
        {
            r.Running = false;
            Player loser = r.P[0] == winner ? r.P[1] : r.P[0];
            loser.Lost++;
            foreach (Player x in r.P)
            {
                x.State = 1;
            }
            if (loser.Lost >= loser.Heroes.Length || flag == 1)
            {
                GameOver(r, winner, flag);
            }
            ToBoth(r, 30, new Dictionary<byte, object> { { 0, winner.Uid }, { 1, flag } });
            if (r.Over)
            {
                foreach (Player x in r.P)
                {
                    x.Room = null;
                }
            }
        }

        private void GameOver(Room r, Player winner, byte flag)
        {
            r.Over = true;
            r.Running = false;
            Player loser = r.P[0] == winner ? r.P[1] : r.P[0];
            int[] add;
            lock (_server.State)
            {
                User w = _server.State.Find(winner.Uid), l = _server.State.Find(loser.Uid);
                add = w != null ? _server.Web.PvpResult(w, true, l) : new[] { 20, -10 };
                _server.State.Persist();
            }
            ToBoth(r, 20, new Dictionary<byte, object> { { 0, winner.Uid }, { 1, loser.Uid }, { 2, flag }, { 3, add[0] }, { 4, add[1] } });
        }

        // A player leaves the queue or the duel; an unfinished duel goes to the other side.
        private void Leave(Player p)
        {
            _waiting.Remove(p);
            Room r = p.Room;
            if (r == null)
            {
                return;
            }
            p.Room = null;
            Player other = r.P[0] == p ? r.P[1] : r.P[0];
            if (!r.Over && other.Room == r)
            {
                Event(other, 10, new Dictionary<byte, object> { { 0, p.Uid } });
                RoundOver(r, other, 1);
            }
        }

        private void Tick()
        {
            try
            {
                TickLocked();
            }
            catch (Exception e)
            {
                _server.Log?.Invoke("room: " + e.Message);
            }
        }

        private void TickLocked()
        {
            lock (_gate)
            {
                DateTime now = DateTime.UtcNow;
                foreach (Player p in _waiting.Where(x => x.Deadline <= now).ToList())
                {
                    _waiting.Remove(p);
                    Event(p, 21, new Dictionary<byte, object> { { 0, (byte)0 } });
                }
                foreach (Room r in _all.Select(x => x.Room).Where(x => x != null && x.Running && x.RoundEnd <= now).Distinct().ToList())
                {
                    RoundOver(r, Left(r, r.P[0]) >= Left(r, r.P[1]) ? r.P[0] : r.P[1], 2);
                }
            }
        }

        // The share of health the side's current hero has left (1 when it was never hit).
        private static double Left(Room r, Player p)
        {
            int[] h;
            long key = ((long)p.Uid << 8) | p.Heroes[Math.Min(p.Lost, p.Heroes.Length - 1)];
            return r.Health.TryGetValue(key, out h) && h[1] > 0 ? (double)h[0] / h[1] : 1;
        }

        private void ToBoth(Room r, byte code, Dictionary<byte, object> q)
        {
            foreach (Player x in r.P)
            {
                if (x.Room == r)
                {
                    Event(x, code, q);
                }
            }
        }

        private static void Event(Player p, byte code, Dictionary<byte, object> q)
        {
            Send(p, new PhotonWire.Message { Kind = PhotonWire.Event, Code = code, Parameters = q });
        }

        private static void Send(Player p, PhotonWire.Message m)
        {
            lock (p)
            {
                try
                {
                    PhotonWire.Write(p.Stream, m);
                }
                catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is SocketException)
                {
                }
            }
        }
    }
}
