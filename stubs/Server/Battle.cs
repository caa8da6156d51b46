// Stand-in for the game's servers: matchmaking and a plain battle against an opponent whose pets play by a simple rule.
using System;
using System.Collections.Generic;
using System.Linq;
using CALMENO;
using KBEngine;
using UnityEngine;

namespace Server
{
    public class Fighter
    {
        public int id, petID, hp, hpMax, mp, mpMax = 10;
        public float anger;
        public byte group, index;
        public PetData pet;
        public List<SkillData> skills = new List<SkillData>();
        public SkillData ultimate;
        public bool dead;
    }

    public partial class Session
    {
        Battle battle;
        float matchAt = -1;
        ulong matchMode;

        public void reqJoinMatchs(ulong mode)
        {
            Leave();
            matchMode = mode;
            matchAt = Battle.Now + 2;
        }

        public void reqExitMatchs(int mode) { matchAt = -1; }

        public void reqReady() { battle?.Ready(); }

        public void userSkill(ulong skillSerial) { battle?.Use(battle.Active(1), skillSerial); }

        public void reqGiveUP() { battle?.End(false); }

        public void leaveSpaceDuplicate()
        {
            Leave();
            Client("onLeaveBattle");
        }

        void Leave()
        {
            if (battle == null) return;
            foreach (Fighter f in battle.fighters) KBEngineApp.app.DestroyEntity(f.id);
            battle = null;
            Property("battleGroups", (byte)0);
        }

        public void StartBattle(Battle b)
        {
            battle = b;
            Property("battleGroups", (byte)1);
            Client("onEnterBattle");
        }

        public void Tick()
        {
            if (matchAt >= 0 && Battle.Now >= matchAt)
            {
                matchAt = -1;
                new Battle(this, (int)matchMode);
            }
            battle?.Tick();
        }

        public Fighter NewFighter(byte group, byte index, int petID, PetData pet)
        {
            DRpet row = Tables.Row<DRpet>(petID);
            int level = pet == null ? 1 : pet.level;
            // HP scales with level in integer maths as HP*(4+level)/5: a table HP of 100 gives 100
            // at level 1 and 200 at level 6.
            Fighter f = new Fighter { id = server.NewId(), group = group, index = index, petID = petID, pet = pet, hp = row.HP * (4 + level) / 5, mp = 3 };
            f.hpMax = f.hp;
            // Opponent pets get every table skill except their ultimate; owned pets get their
            // learned skills looked up by serial, and serials not found are dropped.
            f.skills = pet == null ? row.SkillList.Where(s => s != row.CluthSkill[0]).Select(s => new SkillData { serial = avatar.nextSerial++, skillID = s, isNew = 0 }).ToList()
                : pet.skills.Select(s => avatar.skills.Find(k => k.serial == s)).Where(s => s != null).ToList();
            f.ultimate = new SkillData { serial = avatar.nextSerial++, skillID = row.CluthSkill[0], isNew = 0 };
            f.skills.Add(f.ultimate);
            return f;
        }

        public void ShowFighter(Fighter f)
        {
            KBEngineApp.app.CreateEntity("Pet", f.id, false, new Dictionary<string, object>
            {
                { "PetID", f.petID }, { "PetSerial", f.pet == null ? (ulong)f.id : f.pet.serial }, { "HP", f.hp }, { "HP_Max", f.hpMax },
                { "MP", f.mp }, { "MP_Max", f.mpMax }, { "Anger", f.anger }, { "skillList", Values(f.skills, Info) },
                { "state", (int)(f.index == 0 ? ePetState.eState_Played : ePetState.eState_Idle) }, { "battleIndex", f.index }, { "battleGroups", f.group },
                { "MoveSpeed", 4f }, { "position", new Vector3(f.group == 1 ? 1.2f : -1.2f, 0, 0) }, { "direction", new Vector3(0, 0, f.group == 1 ? 270 : 90) }
            });
        }

        public void Finish(bool win, Battle b)
        {
            DRmatchfight points = Tables.Row<DRmatchfight>(b.mode);
            int score = points == null ? 0 : (int)(win ? points.Eb : points.Ea);
            List<int> award = Tables.Rows<DRfightaward>().Find(r => r.IfWin == (win ? 1 : 0))?.award ?? new List<int>();
            avatar.score += score;
            Property("score", avatar.score);
            List<object> drops = new List<object>();
            foreach (Fighter f in b.fighters.Where(f => f.pet != null))
            {
                int exp = award.Count > 0 ? award[0] : 0;
                f.pet.exp += exp;
                drops.Add(exp);
                Client("onUpdatePet", Info(f.pet));
            }
            if (award.Count > 1) GiveItem(990001, award[1], 0);
            if (win) Progress(5, 1, b.mode);
            Progress(4, 1, b.mode);
            Client("onBattleEnd", win ? 1 : 0, score, drops);
            Accounts.Save();
        }
    }

    public class Battle
    {
        public static float Now;
        public readonly List<Fighter> fighters = new List<Fighter>();
        readonly List<(float at, Action act)> timers = new List<(float, Action)>();
        readonly Session owner;
        public readonly int mode;
        bool running, over;
        float nextTurn, nextMp;
        ulong buffSerial;

        public Battle(Session owner, int mode)
        {
            this.owner = owner;
            this.mode = mode;
            // Only the first mode battle pets fight, and each is paired with a random table pet at
            // the same index, so with no battle pets there are no fighters.
            List<PetData> own = owner.avatar.battlePets.Select(s => owner.avatar.pets.Find(p => p.serial == s)).Take(mode).ToList();
            List<DRpet> rows = Tables.Rows<DRpet>();
            for (int i = 0; i < own.Count; i++)
            {
                fighters.Add(owner.NewFighter(1, (byte)i, own[i].petID, own[i]));
                fighters.Add(owner.NewFighter(2, (byte)i, rows[Tables.Random.Next(rows.Count)].Id, null));
            }
            owner.StartBattle(this);
            foreach (Fighter f in fighters) owner.ShowFighter(f);
        }

        public Fighter Active(byte group) { return fighters.Find(f => f.group == group && f.index == 0 && !f.dead); }

        static void Set(Fighter f, string name, object value) { KBEngineApp.app.SetProperty(f.id, name, value); }

        static void Call(Fighter f, string method, params object[] args) { KBEngineApp.app.CallEntity(f.id, method, args); }

        void After(float seconds, Action act) { timers.Add((Now + seconds, act)); }

        public void Ready()
        {
            running = true;
            nextTurn = Now + 3;
        }

        public void Tick()
        {
            foreach (var t in timers.Where(t => t.at <= Now).ToList())
            {
                timers.Remove(t);
                t.act();
            }
            if (!running || over) return;
            if (Now >= nextMp)
            {
                nextMp = Now + 1;
                foreach (Fighter f in fighters.Where(f => f.index == 0 && !f.dead && f.mp < f.mpMax)) Set(f, "MP", ++f.mp);
            }
            if (Now < nextTurn) return;
            nextTurn = Now + 3;
            Fighter enemy = Active(2);
            if (enemy == null) return;
            // Every 3 seconds the opponent's front pet uses its ultimate at 100 anger, or else the
            // first other skill it can afford, or else nothing.
            SkillData pick = enemy.anger >= 100 ? enemy.ultimate : enemy.skills.Where(s => s != enemy.ultimate).FirstOrDefault(s => Cost(s) <= enemy.mp);
            if (pick != null) Use(enemy, pick.serial);
        }

        static int Cost(SkillData s) { return Tables.Row<DRmagic>(s.skillID)?.MPCost ?? 0; }

        public void Use(Fighter f, ulong serial)
        {
            SkillData skill = f?.skills.Find(s => s.serial == serial);
            Fighter target = f == null ? null : Active((byte)(3 - f.group));
            bool big = skill == f?.ultimate;
            if (skill == null || target == null || over || (big ? f.anger < 100 : f.mp < Cost(skill))) return;
            if (big) Set(f, "Anger", f.anger = 0);
            else Set(f, "MP", f.mp -= Cost(skill));
            Call(f, "onUserskill", serial, target.id, 4f, 1f, big ? 1 : 0);
            DRmagic magic = Tables.Row<DRmagic>(skill.skillID);
            List<float> para1 = magic?.para1 ?? new List<float>();
            // Damage is para1 at the skill's level, capped at the last entry: level 3 with two
            // entries reads para1[1].
            int damage = para1.Count == 0 ? 0 : (int)para1[Math.Min(skill.level, para1.Count) - 1];
            After(0.8f, () =>
            {
                if (target.dead || over) return;
                // Hitratio works as a percentage: with 80, Next(100) values from 80 to 99 miss,
                // which is one roll in five; with no magic row every roll hits.
                if (Tables.Random.Next(100) >= (magic?.Hitratio ?? 100))
                {
                    Call(target, "onMiss", skill.skillID, f.id);
                    return;
                }
                Buff(f, magic?.SelfBuffID ?? 0);
                Buff(target, magic?.BuffID ?? 0);
                Set(target, "HP", target.hp = Math.Max(0, target.hp - damage));
                Call(target, "onRecvDamage", f.id, skill.skillID, 0, damage);
                Call(target, "onSkillHit", f.id, skill.skillID);
                if (!big) Set(f, "Anger", f.anger = Math.Min(100, f.anger + 25));
                Set(target, "Anger", target.anger = Math.Min(100, target.anger + 10));
                if (target.hp == 0) Die(target);
            });
            After(1.5f, () => Call(f, "onUserskillOver", serial, target.id, 4f, 1f));
        }

        void Buff(Fighter f, int buffId)
        {
            DRbuff buff = Tables.Row<DRbuff>(buffId);
            if (buff == null) return;
            ulong serial = ++buffSerial;
            Call(f, "onAddBuff", serial, buffId);
            After(buff.PersistTime.FirstOrDefault(3), () => { if (!f.dead) Call(f, "onRemoveBuff", serial, buffId); });
        }

        void Die(Fighter f)
        {
            f.dead = true;
            Set(f, "state", (int)ePetState.ENTITY_STATE_DEAD);
            // The lowest-index living pet of the group comes in next; if none is left that group
            // has lost, so a group 2 loss is a win.
            Fighter next = fighters.Where(n => n.group == f.group && !n.dead).OrderBy(n => n.index).FirstOrDefault();
            if (next == null)
            {
                End(f.group == 2);
                return;
            }
            After(2, () =>
            {
                Set(f, "battleIndex", f.index = 9);
                Set(next, "battleIndex", next.index = 0);
                Set(next, "state", (int)ePetState.eState_Played);
            });
        }

        public void End(bool win)
        {
            if (over) return;
            over = true;
            owner.Finish(win, this);
        }
    }
}
