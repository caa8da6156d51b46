// Stand-in for the game's servers: the accounts and avatars the KBEngine server keeps, saved as JSON in the settings folder.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace Server
{
    public class ItemData { public ulong serial; public int itemID; public ulong count; }
    public class SkillData { public ulong serial; public int skillID, level = 1, exp, isNew = 1; }
    public class PetData { public ulong serial; public int petID, level = 1, exp, initID; public List<ulong> skills = new List<ulong>(); }
    public class QuestData { public int questID, progress, state = 1; }
    public class MarketData { public int index, itemID, total, remain, buy; }

    public class AvatarData
    {
        public string name = "";
        public ulong nextSerial = 1;
        public List<ItemData> items = new List<ItemData>();
        public List<SkillData> skills = new List<SkillData>();
        public List<PetData> pets = new List<PetData>();
        public List<ulong> battlePets = new List<ulong>();
        public List<QuestData> quests = new List<QuestData>();
        public List<int> completeQuests = new List<int>(), discardQuests = new List<int>(), guides = new List<int>();
        public int updateCount = 3, score, currentChestId;
        public List<MarketData> market = new List<MarketData>();
    }

    public class AccountData { public string password = ""; public List<AvatarData> avatars = new List<AvatarData>(); }

    public static class Accounts
    {
        /// <summary>
        /// IncludeFields is needed because the data classes use public fields, which
        /// System.Text.Json skips by default.
        /// </summary>
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        static string AccountsFile => Path.Combine(UnityEngine.EngineHost.SettingsFolder, "server-accounts.json");
        public static Dictionary<string, AccountData> All = new Dictionary<string, AccountData>();

        public static void Load()
        {
            // A missing file leaves the accounts empty, and changes persist only when Save runs.
            if (File.Exists(AccountsFile)) All = JsonSerializer.Deserialize<Dictionary<string, AccountData>>(File.ReadAllText(AccountsFile), options);
        }

        public static void Save() { File.WriteAllText(AccountsFile, JsonSerializer.Serialize(All, options)); }
    }
}
