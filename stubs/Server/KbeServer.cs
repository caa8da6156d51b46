// Stand-in for the game's servers: the KBEngine server's login, accounts and calls, answered in process through the client plugin.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using KBEngine;

namespace Server
{
    public class KbeServer : IServerLink
    {
        int nextId = 1;
        public readonly Dictionary<int, Session> sessions = new Dictionary<int, Session>();

        public int NewId() { return nextId++; }

        public void Login(string account, string password)
        {
            if (!Accounts.All.TryGetValue(account, out AccountData data))
            {
                data = Accounts.All[account] = new AccountData { password = password };
                Accounts.Save();
            }
            if (data.password != password) return;
            Session session = new Session { server = this, data = data, id = NewId() };
            sessions[session.id] = session;
            KBEngineApp.app.CreateEntity("Account", session.id, true, new Dictionary<string, object>());
        }

        public void CreateAccount(string account, string password)
        {
            if (Accounts.All.ContainsKey(account)) return;
            Accounts.All[account] = new AccountData { password = password };
            Accounts.Save();
        }

        /// <summary>
        /// The cell flag is ignored: base and cell calls both reach the one Session, in process,
        /// unlike KBEngine, whose base and cell parts are separate entities reached over the
        /// network.
        /// </summary>
        public void Call(int entityId, bool cell, string method, object[] args)
        {
            Session session = sessions[entityId];
            MethodInfo m = typeof(Session).GetMethod(method);
            if (m == null)
            {
                UnityEngine.Debug.LogWarning("server: no method " + method);
                return;
            }
            ParameterInfo[] ps = m.GetParameters();
            try
            {
                m.Invoke(session, ps.Select((p, i) => args[i] is IConvertible ? Convert.ChangeType(args[i], p.ParameterType) : args[i]).ToArray());
            }
            catch (TargetInvocationException e)
            {
                UnityEngine.Debug.LogError("server: " + method + ": " + e.InnerException);
            }
            Accounts.Save();
        }
    }
}
