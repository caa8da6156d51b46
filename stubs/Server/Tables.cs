// Stand-in for the game's servers: the data tables under Assets/DataTables, read with the game's own row classes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CALMENO;
using GameFramework.DataTable;

namespace Server
{
    public static class Tables
    {
        static readonly Dictionary<string, List<IDataRow>> loaded = new Dictionary<string, List<IDataRow>>();
        // Seeded, so that a run repeats as the fixed frame step makes it.
        public static readonly Random Random = new Random(1);

        public static List<IDataRow> Rows(string name)
        {
            if (!loaded.TryGetValue(name, out List<IDataRow> rows))
            {
                rows = new List<IDataRow>();
                Type type = typeof(DRItem).Assembly.GetType("CALMENO.DR" + name);
                string file = Path.Combine(UnityEngine.EngineHost.ProjectRoot, "Assets", "DataTables", name + ".txt");
                if (type != null && File.Exists(file))
                {
                    foreach (string line in File.ReadAllLines(file).Select(l => l.TrimEnd('\r')))
                    {
                        if (line.Length == 0 || line.StartsWith("#")) continue;
                        IDataRow row = (IDataRow)Activator.CreateInstance(type);
                        row.ParseDataRow(line);
                        rows.Add(row);
                    }
                }
                loaded[name] = rows;
            }
            return rows;
        }

        public static List<T> Rows<T>() where T : IDataRow { return Rows(typeof(T).Name.Substring(2)).Cast<T>().ToList(); }

        public static T Row<T>(int id) where T : IDataRow { return Rows<T>().FirstOrDefault(r => Int(r, "Id") == id); }

        public static int Int(object row, string property) { return (int)row.GetType().GetProperty(property).GetValue(row); }

        public static T Pick<T>(IList<T> list, Func<T, int> weight)
        {
            int total = list.Sum(weight);
            if (total <= 0) return list.Count == 0 ? default(T) : list[Random.Next(list.Count)];
            int r = Random.Next(total);
            foreach (T t in list)
            {
                r -= weight(t);
                if (r < 0) return t;
            }
            return default(T);
        }

        // A reward table (A120000, B600001, or just its number) gives one row by weight; a BonusPool id gives each of its rewards; any other id is that item.
        public static void Draw(string spec, Dictionary<int, int> into)
        {
            List<IDataRow> table = Table(spec);
            DRBonusPool pool = int.TryParse(spec, out int id) ? Row<DRBonusPool>(id) : null;
            if (table.Count > 0) Give(Pick(table, r => Int(r, "Weight")), into);
            else if (pool != null)
            {
                foreach (var (reward, count) in new[] { (pool.Rewards1, pool.RewardsCount1), (pool.Rewards2, pool.RewardsCount2), (pool.Rewards3, pool.RewardsCount3) })
                    for (int i = 0; i < count; i++) Draw(reward, into);
            }
            else if (id != 0) Add(into, id, 1);
        }

        // Pairs of (reward, times): "120000;3;121000;1" draws A120000 three times and A121000 once; a single reward is drawn once.
        public static void DrawPairs(List<int> pairs, Dictionary<int, int> into)
        {
            for (int i = 0; i < pairs.Count; i += 2)
                for (int k = 0; k < (i + 1 < pairs.Count ? pairs[i + 1] : 1); k++) Draw(pairs[i].ToString(), into);
        }

        // Every row of the table, each with Weight percent chance (chests).
        public static void DrawAll(string spec, Dictionary<int, int> into)
        {
            foreach (IDataRow row in Table(spec).Where(r => Random.Next(100) < Int(r, "Weight"))) Give(row, into);
        }

        static List<IDataRow> Table(string spec) { return Rows(spec).Count > 0 ? Rows(spec) : Rows("A" + spec).Count > 0 ? Rows("A" + spec) : Rows("B" + spec); }

        static void Give(IDataRow row, Dictionary<int, int> into)
        {
            int min = Int(row, "Count"), max = Math.Max(min, Int(row, "MaxCount"));
            Add(into, Int(row, "ItemID"), Random.Next(min, max + 1));
        }

        public static void Add(Dictionary<int, int> into, int key, int count)
        {
            into.TryGetValue(key, out int had);
            into[key] = had + count;
        }
    }
}
