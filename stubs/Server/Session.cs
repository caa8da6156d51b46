// Stand-in for the game's servers: one logged-in player's base and cell parts, answering the game's calls from its avatar state and the data tables.
using System;
using System.Collections.Generic;
using System.Linq;
using CALMENO;
using KBEngine;
using UnityEngine;

namespace Server
{
    public partial class Session
    {
        public KbeServer server;
        public AccountData data;
        public AvatarData avatar;
        public int id;
        bool inGame;

        /// <summary>
        /// Client calls are handed to the client plugin in process, not sent over the network as
        /// KBEngine sends them.
        /// </summary>
        void Client(string method, params object[] args) { if (inGame) KBEngineApp.app.CallEntity(id, method, args); }

        void Property(string name, object value) { if (inGame) KBEngineApp.app.SetProperty(id, name, value); }

        static Dictionary<string, object> Values<T>(IEnumerable<T> list, Func<T, object> info) { return new Dictionary<string, object> { { "values", list.Select(info).ToList() } }; }

        static object Info(ItemData i) { return new Dictionary<string, object> { { "serial", i.serial }, { "itemID", i.itemID }, { "itemCount", i.count } }; }

        static object Info(SkillData s) { return new Dictionary<string, object> { { "serial", s.serial }, { "skillID", s.skillID }, { "skillLevel", s.level }, { "skillExp", s.exp }, { "isNew", s.isNew } }; }

        static object Info(PetData p) { return new Dictionary<string, object> { { "serial", p.serial }, { "petID", p.petID }, { "petLevel", p.level }, { "petExp", p.exp }, { "petInitID", p.initID }, { "skillList", p.skills.Cast<object>().ToList() } }; }

        static object Info(QuestData q) { return new Dictionary<string, object> { { "questID", q.questID }, { "progress", q.progress }, { "questState", q.state } }; }

        static object Info(MarketData m) { return new Dictionary<string, object> { { "index", m.index }, { "itemID", m.itemID }, { "totalCount", m.total }, { "remainCount", m.remain }, { "buyCount", m.buy } }; }

        static List<object> Ints(List<int> list) { return list.Cast<object>().ToList(); }

        Dictionary<string, object> AvatarProperties()
        {
            return new Dictionary<string, object>
            {
                { "name", avatar.name }, { "updateCount", avatar.updateCount }, { "completeQuest", Ints(avatar.completeQuests) },
                { "discardQuest", Ints(avatar.discardQuests) }, { "battlePetList", avatar.battlePets.Cast<object>().ToList() },
                { "guides", Ints(avatar.guides) }, { "score", avatar.score }, { "currentChestId", avatar.currentChestId }, { "battleGroups", (byte)0 },
                { "battlePositions", new List<object> { Vector3.zero, new Vector3(3.2f, 0, 1.5f), new Vector3(-3.2f, 0, -1.5f) } }
            };
        }

        // Account part

        public void reqAvatarList()
        {
            // Here dbid is the avatar's place in the account's list plus one, which
            // selectAvatarGame turns back into an index; it is not a database id as in KBEngine.
            KBEngineApp.app.CallEntity(id, "onReqAvatarList", Values(data.avatars, a => new Dictionary<string, object> { { "dbid", (ulong)data.avatars.IndexOf(a) + 1 }, { "name", a.name } }));
        }

        public void selectAvatarGame(ulong dbid)
        {
            avatar = data.avatars[(int)dbid - 1];
            EnterGame();
        }

        public void reqCreateNewAvatar(string name, int roleType, int sex)
        {
            // No step of the game records guide 0 (the keyboard intro), so a new avatar starts past it.
            AvatarData a = avatar = new AvatarData { name = name, guides = { 0 }, currentChestId = Tables.Rows<DRPvpBonus>().Select(r => r.Id).FirstOrDefault() };
            data.avatars.Add(a);
            Dictionary<int, int> start = new Dictionary<int, int>();
            Tables.DrawAll("A250001", start);
            Tables.DrawAll("A250002", start);
            Grant(start, 0);
            DRpet first = Tables.Rows<DRpet>().FirstOrDefault();
            if (first != null)
            {
                PetData pet = GivePet(first.Id, 0);
                foreach (int skill in first.SkillList.Where(k => k != first.CluthSkill[0]).Distinct().Take(6)) pet.skills.Add(GiveSkill(skill, 0).serial);
                a.battlePets.Add(pet.serial);
            }
            for (int i = 0; i < 3; i++) a.quests.Add(NewQuest());
            a.market = Tables.Rows<DRShop>().Select(Roll).ToList();
            EnterGame();
        }

        void EnterGame()
        {
            int old = id;
            id = server.NewId();
            server.sessions[id] = this;
            KBEngineApp.app.DestroyEntity(old);
            KBEngineApp.app.CreateEntity("Avatar", id, true, AvatarProperties());
            inGame = true;
            Client("onReqItemList", Values(avatar.items, Info));
            Client("sendSkillInfoList", Values(avatar.skills, Info));
            Client("sendPetInfoList", Values(avatar.pets, Info));
            Client("onQuestList", Values(avatar.quests, Info));
            Client("onReqMarketList", Values(avatar.market, Info));
        }

        // Items, skills and pets

        ulong Count(int itemID) { return avatar.items.Where(i => i.itemID == itemID).Aggregate(0UL, (n, i) => n + i.count); }

        void GiveItem(int itemID, int count, int source)
        {
            ItemData item = avatar.items.Find(i => i.itemID == itemID);
            if (item == null)
            {
                avatar.items.Add(item = new ItemData { serial = avatar.nextSerial++, itemID = itemID, count = (ulong)count });
                Client("onAddItem", Info(item), source);
            }
            else
            {
                item.count += (ulong)count;
                Client("onUpdateItem", Info(item), source);
            }
        }

        void TakeItem(int itemID, ulong count)
        {
            ItemData item = avatar.items.Find(i => i.itemID == itemID);
            item.count -= count;
            if (item.count > 0)
            {
                Client("onUpdateItem", Info(item), 0);
                return;
            }
            avatar.items.Remove(item);
            Client("onRemoveItem", item.serial);
        }

        SkillData GiveSkill(int skillID, int source)
        {
            SkillData skill = avatar.skills.Find(s => s.skillID == skillID);
            if (skill == null)
            {
                avatar.skills.Add(skill = new SkillData { serial = avatar.nextSerial++, skillID = skillID });
                Client("onAddSkill", Info(skill), source);
                return skill;
            }
            skill.exp++;
            DRCardLevelUP next = Tables.Row<DRCardLevelUP>(skill.level);
            DRmagic magic = Tables.Row<DRmagic>(skillID);
            if (next != null && skill.exp >= next.Exp && (magic == null || skill.level < magic.MaxLevel))
            {
                skill.exp -= next.Exp;
                skill.level++;
            }
            skill.isNew = 1;
            Client("onUpdateSkill", Info(skill));
            return skill;
        }

        void TakeSkill(SkillData skill)
        {
            avatar.skills.Remove(skill);
            foreach (PetData pet in avatar.pets.Where(p => p.skills.Remove(skill.serial))) Client("onUpdatePet", Info(pet));
            Client("onRemoveSkill", skill.serial);
        }

        PetData GivePet(int petID, int source)
        {
            PetData pet = new PetData { serial = avatar.nextSerial++, petID = petID, initID = petID };
            avatar.pets.Add(pet);
            Client("onAddPet", Info(pet), source);
            return pet;
        }

        // Prizes as the client shows them: a card by its skill id, a pet by its pet id, anything else by its item id.
        static int Kind(int id, out int shown)
        {
            DRItem item = Tables.Row<DRItem>(id);
            shown = item != null && item.ItemType == (int)ItemType.card ? item.Parameters[0] : id;
            if (item != null) return (int)(item.ItemType == (int)ItemType.card ? ItemType.card : ItemType.all);
            return (int)(Tables.Row<DRpet>(id) != null ? ItemType.pet : ItemType.card);
        }

        static Dictionary<string, object> RewardInfo(Dictionary<int, int> rewards)
        {
            return Values(rewards, r => new Dictionary<string, object> { { "itemsType", Kind(r.Key, out int shown) }, { "itemID", shown }, { "itemCount", r.Value } });
        }

        void Grant(Dictionary<int, int> rewards, int source)
        {
            foreach (var r in rewards)
            {
                DRItem item = Tables.Row<DRItem>(r.Key);
                if (item != null && item.ItemType != (int)ItemType.card) GiveItem(r.Key, r.Value, source);
                for (int i = 0; i < r.Value && (item == null || item.ItemType == (int)ItemType.card); i++)
                {
                    if (item != null) GiveSkill(item.Parameters[0], source);
                    else if (Tables.Row<DRpet>(r.Key) != null) GivePet(r.Key, source);
                    else GiveSkill(r.Key, source);
                }
            }
        }

        public void reqUserItem(int itemID, ulong count)
        {
            if (Count(itemID) < count || Tables.Row<DRItem>(itemID)?.ItemType != (int)ItemType.cardbag)
            {
                Client("onReqUseItem", 1);
                return;
            }
            TakeItem(itemID, count);
            Dictionary<int, int> rewards = new Dictionary<int, int>();
            for (ulong i = 0; i < count; i++) Tables.DrawPairs(Tables.Row<DRItem>(itemID).Parameters, rewards);
            Client("onGetRewards", RewardInfo(rewards), itemID, 0);
            Grant(rewards, 0);
            Progress(3, (int)count, 0);
            Client("onReqUseItem", 0);
        }

        public void setSkillState(ulong serial, int isNew)
        {
            SkillData skill = avatar.skills.Find(s => s.serial == serial);
            skill.isNew = isNew;
            Client("onUpdateSkill", Info(skill));
        }

        // A pet's skill slots or the battle team: adds serial, or puts other into slot at and serial into the slot other held, if it held one.
        static void AddOrSwap(List<ulong> slots, int at, bool add, ulong serial, ulong other)
        {
            if (add) slots.Add(serial);
            else
            {
                int from = slots.IndexOf(other);
                if (from >= 0) slots[from] = serial;
                slots[at] = other;
            }
        }

        public void setSkill(ulong petSerial, ulong skillSerial, byte flag, ulong newSkill)
        {
            PetData pet = avatar.pets.Find(p => p.serial == petSerial);
            int at = pet == null ? -1 : pet.skills.IndexOf(skillSerial);
            bool ok = pet != null && avatar.skills.Exists(s => s.serial == (flag == 1 ? skillSerial : newSkill));
            if (ok && flag == 1) ok = at < 0 && pet.skills.Count < 5 + pet.level;
            if (ok && flag == 3) ok = at >= 0;
            if (!ok)
            {
                Client("onSetSkill", 1, skillSerial, newSkill, (sbyte)flag);
                return;
            }
            ulong moving = flag == 1 ? skillSerial : newSkill;
            foreach (PetData other in avatar.pets.Where(p => p != pet && p.skills.Remove(moving)).ToList()) Client("onUpdatePet", Info(other));
            AddOrSwap(pet.skills, at, flag == 1, skillSerial, newSkill);
            Client("onUpdatePet", Info(pet));
            Client("onSetSkill", 0, skillSerial, newSkill, (sbyte)flag);
        }

        public void checkBattlePetNum()
        {
            foreach (PetData pet in avatar.pets.Where(p => !avatar.battlePets.Contains(p.serial)).Take(3 - avatar.battlePets.Count).ToList())
            {
                avatar.battlePets.Add(pet.serial);
                Property("battlePetList", avatar.battlePets.Cast<object>().ToList());
                Client("onSetBattlePet", 0, 0UL, pet.serial);
            }
        }

        public void reqAdvance(ulong petSerial)
        {
            PetData pet = avatar.pets.Find(p => p.serial == petSerial);
            DRpet row = pet == null ? null : Tables.Row<DRpet>(pet.petID);
            SkillData card = row == null ? null : avatar.skills.Find(s => s.skillID == row.EvolutionCard);
            if (card == null || pet.level >= 3 || pet.exp < row.EvolutionEXP)
            {
                Client("onReqAdvance", 1, petSerial);
                return;
            }
            TakeSkill(card);
            pet.exp -= row.EvolutionEXP;
            pet.level++;
            if (row.EvolutionID != 0) pet.petID = row.EvolutionID;
            Client("onUpdatePet", Info(pet));
            Client("onReqAdvance", 0, petSerial);
        }

        public void setBattlePet(ulong serial, int mode, ulong other)
        {
            List<ulong> list = avatar.battlePets;
            int at = list.IndexOf(serial);
            bool ok = avatar.pets.Exists(p => p.serial == (mode == 1 ? serial : other));
            if (ok && mode == 1) ok = at < 0 && list.Count < 3;
            if (ok && mode == 3) ok = at >= 0;
            if (!ok)
            {
                Client("onSetBattlePet", 1, 0UL, 0UL);
                return;
            }
            AddOrSwap(list, at, mode == 1, serial, other);
            Property("battlePetList", list.Cast<object>().ToList());
            Client("onSetBattlePet", 0, mode == 1 ? 0UL : serial, mode == 1 ? serial : other);
        }

        public void setNewGuides(int guide)
        {
            if (avatar.guides.Contains(guide)) return;
            avatar.guides.Add(guide);
            Property("guides", Ints(avatar.guides));
        }

        // Market

        static MarketData Roll(DRShop row)
        {
            var specs = new[] { (row.Item1, row.ItemProbability1), (row.Item2, row.ItemProbability2), (row.Item3, row.ItemProbability3) }
                .Where(s => XUtil.GetList<int>(s.Item1).Count > 0).ToList();
            List<int> goods = specs.Count == 0 ? new List<int> { 0, 0 } : XUtil.GetList<int>(Tables.Pick(specs, s => s.Item2).Item1);
            int total = goods.Count > 1 ? goods[1] : 1;
            return new MarketData { index = row.Index, itemID = goods[0], total = total, remain = total };
        }

        public void reqMarketList()
        {
            foreach (DRShop row in Tables.Rows<DRShop>().Where(r => r.UpdataTag != 0))
            {
                int at = avatar.market.FindIndex(m => m.index == row.Index);
                if (at >= 0 && avatar.market[at].remain == 0) avatar.market[at] = Roll(row);
            }
            Client("onReqMarketList", Values(avatar.market, Info));
        }

        public void reqBuyMarket(Dictionary<string, object> infos)
        {
            var order = ((List<object>)infos["values"]).Cast<Dictionary<string, object>>()
                .Select(d => (slot: avatar.market.Find(m => m.index == (int)d["index"]), index: (int)d["index"], count: (int)d["buyCount"])).ToList();
            Dictionary<int, int> cost = new Dictionary<int, int>();
            foreach (var o in order)
            {
                if (o.slot == null || o.slot.itemID == 0)
                {
                    Client("onReqBuyMarket", 3, o.index);
                    return;
                }
                if (o.count > o.slot.remain)
                {
                    Client("onReqBuyMarket", 1, o.index);
                    return;
                }
                DRItem item = Tables.Row<DRItem>(o.slot.itemID);
                for (int k = 0; k < o.count && item.BuyItemCount.Count > 0; k++)
                    Tables.Add(cost, item.BuyItemID != 0 ? item.BuyItemID : 990001, item.BuyItemCount[Math.Min(o.slot.buy + k, item.BuyItemCount.Count - 1)]);
            }
            foreach (var c in cost.Where(c => Count(c.Key) < (ulong)c.Value))
            {
                Client("onReqBuyMarket", 2, c.Key);
                return;
            }
            foreach (var c in cost) TakeItem(c.Key, (ulong)c.Value);
            foreach (var o in order)
            {
                o.slot.remain -= o.count;
                o.slot.buy += o.count;
                Client("onUpdateMarket", Info(o.slot));
                DRItem item = Tables.Row<DRItem>(o.slot.itemID);
                if (item.ItemType >= (int)ItemType.egglv0 && item.ItemType <= (int)ItemType.egglv2)
                {
                    for (int k = 0; k < o.count; k++)
                    {
                        Dictionary<int, int> prize = new Dictionary<int, int>();
                        Tables.DrawPairs(item.Parameters, prize);
                        Client("onGetRewards", RewardInfo(prize), o.slot.itemID, o.index);
                        Grant(prize, o.index);
                    }
                    Progress(2, o.count, 0);
                }
                else
                {
                    Grant(new Dictionary<int, int> { { o.slot.itemID, o.count } }, o.index);
                    Progress(1, o.count, item.ItemType);
                }
            }
            Client("onReqBuyMarket", 0, 0);
        }

        // Quests: QuestType 1 buy shop goods (QuestArgs: their ItemType), 2 hatch eggs, 3 open card packs, 4 fight battles, 5 win battles (QuestArgs: the mode)

        QuestData NewQuest()
        {
            List<DRQuest> all = Tables.Rows<DRQuest>();
            List<DRQuest> free = all.Where(q => !avatar.quests.Exists(h => h.questID == q.Id)).ToList();
            return new QuestData { questID = Tables.Pick(free.Count == 0 ? all : free, q => Tables.Row<DRQuestWeight>(q.Id)?.Weight.Sum() ?? 1).Id };
        }

        void Progress(int type, int count, int arg)
        {
            foreach (QuestData q in avatar.quests.Where(q => q.state == 1))
            {
                DRQuest row = Tables.Row<DRQuest>(q.questID);
                if (row.QuestType != type || (row.QuestArgs != 0 && row.QuestArgs != arg)) continue;
                q.progress = Math.Min(row.QuestCount, q.progress + count);
                if (q.progress >= row.QuestCount) q.state = 2;
                Client("onUpdateQuest", Info(q));
            }
        }

        public void reqReceive(int questID)
        {
            QuestData q = avatar.quests.Find(x => x.questID == questID);
            if (q == null || q.state != 2)
            {
                Client("onReqReceive", 1, questID);
                return;
            }
            DRQuest row = Tables.Row<DRQuest>(questID);
            for (int i = 0; i < row.QuestItems.Count; i++) GiveItem(row.QuestItems[i], i < row.QuestItemCount.Count ? row.QuestItemCount[i] : 1, 0);
            avatar.completeQuests.Add(questID);
            Property("completeQuest", Ints(avatar.completeQuests));
            Replace(q, 0);
            Client("onReqReceive", 0, questID);
        }

        void Replace(QuestData q, int code)
        {
            QuestData next = NewQuest();
            avatar.quests[avatar.quests.IndexOf(q)] = next;
            Client("onReplaceQuest", Info(next), q.questID, code);
        }

        public void reqReplaceQuest(int questID)
        {
            QuestData q = avatar.quests.Find(x => x.questID == questID);
            if (q == null || q.state != 1 || avatar.updateCount <= avatar.discardQuests.Count)
            {
                Client("onReplaceQuest", q == null ? new Dictionary<string, object>() : Info(q), questID, 1);
                return;
            }
            avatar.discardQuests.Add(questID);
            Property("discardQuest", Ints(avatar.discardQuests));
            Replace(q, 0);
        }

        // Chests

        public void reqMatchChests(int chestId)
        {
            List<DRPvpBonus> rows = Tables.Rows<DRPvpBonus>();
            DRPvpBonus row = rows.Find(r => r.Id == avatar.currentChestId);
            if (row == null || chestId != row.Id || avatar.score < row.Soure)
            {
                Client("onReqMatchChests", 1, new Dictionary<string, object> { { "values", new List<object>() } });
                return;
            }
            Dictionary<int, int> rewards = new Dictionary<int, int>();
            Tables.DrawAll(row.BoxId.ToString(), rewards);
            Grant(rewards, 0);
            int at = rows.IndexOf(row);
            avatar.currentChestId = at + 1 < rows.Count ? rows[at + 1].Id : 0;
            Property("currentChestId", avatar.currentChestId);
            Client("onReqMatchChests", 0, Values(rewards, r => new Dictionary<string, object> { { "itemID", r.Key }, { "itemCount", r.Value } }));
        }

        // Ranking: every avatar on the server, highest score first.

        public void reqRankList()
        {
            Client("onReqRankList", Values(Accounts.All.Values.SelectMany(a => a.avatars).OrderByDescending(a => a.score), a => new Dictionary<string, object> { { "name", a.name }, { "score", a.score } }));
        }
    }
}
