/*
 * Plays the shop, eggs and pack table through the Player. Shows splits the output into one piece
 * per dump. Part, Text and Count then read one object's subtree from the indented dump, its first
 * quoted text, or that text as a number. Hatch and Buy are script pieces that other test classes
 * also reuse.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// The shop, the eggs and the card-pack table at home, played through the Player.
    public class ShopTests
    {
        // At home, the egg Dan01 (10 meat) held until its third knock hatches it: the prize sets guide 1.
        internal const string Hatch = "down Dan01\nwait 3\nup Egg\n";
        /// <summary>
        /// Presses the shopping cart button and dumps once the purchase has had 2 seconds.
        /// </summary>
        const string Buy = "wait 1\nclick jy_wj_shoppingcart_02_01\nwait 2\nshow\n";

        /// <summary>
        /// Skip(1) drops everything printed before the first dump, so index 0 is the first show.
        /// </summary>
        internal static string[] Shows(string output) => output.Split("procedure: ").Skip(1).ToArray();

        // An object's lines down to the next object at the same depth.
        static string Part(string show, string path)
        {
            int depth = 0, at = -1;
            foreach (string name in path.Split('/'))
            {
                // Each path segment is searched from just after the previous match, on a line
                // indented by 2 spaces per depth and holding only the name, with an optional "
                // :..." tail. For "Egg/egg_01" this finds "Egg" at column 0, then "  egg_01" below
                // it. A segment that does not match gives Index 0, so at moves one character past
                // the previous match.
                at = Regex.Match(show.Substring(at + 1), "^" + new string(' ', depth * 2) + Regex.Escape(name) + "( :.*)?$", RegexOptions.Multiline).Index + at + 1;
                depth++;
            }
            int eol = show.IndexOf('\n', at) + 1;
            // The part ends at the first later line indented by at most depth*2-2 spaces, which
            // means at the last segment's own depth or shallower. For a two-segment path, that is
            // any line with 0 to 2 leading spaces.
            Match end = Regex.Match(show.Substring(eol), "^ {0," + (depth * 2 - 2) + "}\\S", RegexOptions.Multiline);
            // Without such a line, the part runs to the end of the show.
            return show.Substring(at, end.Success ? eol - at + end.Index : show.Length - at);
        }

        /// <summary>
        /// Without Singleline, .* stays on one line, so this takes the text from the first quote to
        /// the last quote on that line. If no quote is found, the result is empty.
        /// </summary>
        static string Text(string show, string path) => Regex.Match(Part(show, path), "\"(.*)\"").Groups[1].Value;

        /// <summary>
        /// Missing or non-numeric text counts as 0.
        /// </summary>
        static int Count(string show, string path) => int.TryParse(Text(show, path), out int n) ? n : 0;

        [Fact]
        public void BuyingAPackThenACardTakesTheGoldAndCountsTheShelfDown()
        {
            var player = new PlayerRun();
            // Two packs into the basket, one given back, the other bought.
            string[] first = Shows(player.Run("wait 8\n" + Hatch + "click GD_item01/item\nclick GD_item01/item\nwait 1\nshow\nclick pay4/pay4_01/item\nwait 1.5\nshow\n" + Buy + "quit\n"));
            const string pack = "desk_cld/desk_package_01/Canvas/count/num", shelf = "GD_item01/Canvas/count/num", basket = "pay4/pay4_01/Canvas/count/num";
            Assert.Equal(("3", "2"), (Text(first[0], shelf), Text(first[0], basket)));
            Assert.Equal(("4", "1"), (Text(first[1], shelf), Text(first[1], basket)));
            Assert.Contains("[Error] 购买##槽位:1;;物品ID:120000;;个数1", first[1]);
            Assert.Equal("4", Text(first[2], shelf));
            Assert.Equal("120", Text(first[2], "GD_item01/Canvas/gold"));
            Assert.DoesNotContain("item : ", Part(first[2], "pay4/pay4_01"));
            // The pack count on the desk must be one higher after the purchase.
            Assert.Equal(Count(first[1], pack) + 1, Count(first[2], pack));

            // Guide 2 is set: the next visit shows every shelf; a card bought off shelf 2 is in the skill list, no longer new.
            string[] second = Shows(player.Run("wait 8\nshow\nclick GD_item02/item\n" + Buy + "quit\n"));
            Assert.Contains("item : ", Part(second[0], "GD_item02"));
            Assert.DoesNotContain("new : ", Part(second[1], "GD_item02"));
            int gold = int.Parse(Text(second[0], "jy_wj_shop_02/Canvas/gold")), price = int.Parse(Text(second[0], "GD_item02/Canvas/gold"));
            // A third run reads the gold after the shelf 2 purchase was saved.
            int now = int.Parse(Text(Shows(player.Run("wait 8\nshow\nquit\n"))[0], "jy_wj_shop_02/Canvas/gold"));
            // The purchase may finish a quest, whose money the tutorial claims at once.
            var rewards = Regex.Matches(Part(second[0], "TaskBoard"), "money : .*\n.*text=\"(\\d+)\"").Select(m => int.Parse(m.Groups[1].Value)).Append(0);
            // The change must be 0 or one of the money rewards on the task board. For example,
            // gold 500 and price 100 expect 400, or 450 if a 50 reward was claimed.
            Assert.Contains(now - (gold - price), rewards);
        }

        [Fact]
        public void ABasketDearerThanTheGoldIsRefusedAndOpensTheCoinShop()
        {
            var player = new PlayerRun();
            player.Run("wait 8\n" + Hatch + "click GD_item01/item\n" + Buy + "quit\n");
            // Nine clicks in all: three on each of shelves 7, 8 and 9.
            string packs = string.Concat(from shelf in new[] { 7, 8, 9 } from n in Enumerable.Range(0, 3) select $"click GD_item0{shelf}/item\n");
            // shows[0] is the refused Buy. shows[1] comes after clicking Rou and entering the
            // shop, and shows[2] after pressing down on the shop.
            string[] shows = Shows(player.Run("wait 8\n" + packs + Buy + "click Rou\nwait 0.5\nexit Rou\nenter jy_wj_shop_02\nwait 1\nshow\ndown jy_wj_shop_02\nwait 1\nshow\nquit\n"));
            Assert.Equal("货币不足", Text(shows[0], "Hint/title"));
            Assert.Matches("^当前余额：\\d+$", Text(shows[0], "Hint/detail"));
            Assert.Contains("item : ", Part(shows[0], "pay4/pay4_03"));
            // After the refusal, the coin shop offers only the two gold entries. After Rou is
            // clicked, it offers the meat entries instead.
            Assert.Matches("^CoinShop\\(Clone\\) : CoinShop\n  pay1 : .*Text \"金币  \\$0.99\"\n  pay2 : .*Text \"金币  \\$4.99\"\n$", Part(shows[0], "CoinShop(Clone)"));
            Assert.Matches("^CoinShop\\(Clone\\) : CoinShop\n  pay2 : .*Text \"肉  \\$4.99\"\n  pay3 : .*Text \"肉  \\$0.99\"\n$", Part(shows[1], "CoinShop(Clone)"));
            Assert.DoesNotContain("tip", Part(shows[1], "jy_wj_shop_02"));
            Assert.Contains("tip", Part(shows[2], "jy_wj_shop_02"));
        }

        [Fact]
        public void HatchingAnEggShowsItsPrizeAddsItAndSetsGuideOne()
        {
            var player = new PlayerRun();
            // shows[0] is 1 second into holding the egg and shows the tooltip. shows[1] is 3.5
            // seconds in and shows the prize. shows[2] comes after releasing and clicking shelf 1.
            string[] shows = Shows(player.Run("wait 8\nenter Dan01\ndown Dan01\nwait 1\nshow\nwait 2.5\nshow\nwait 9\nup Egg\nclick GD_item01/item\nwait 1\nshow\nquit\n"));
            Assert.Equal("普通宠物蛋", Text(shows[0], "Egg/egg_01/Canvas/tooltip/title"));
            Assert.Equal("敲三下，看看里面有什么", Text(shows[0], "Egg/egg_01/Canvas/tooltip/desc"));
            string prize = Part(shows[1], "Egg/egg_01");
            Assert.Contains("EggEntityLogic", prize);
            Assert.Contains("item : ", Part(shows[2], "pay4/pay4_01"));
            // The seeded draw gives 6 meat: 50, less 10 for the egg, plus the hatch quest's 10 that the tutorial claims, plus 6.
            Assert.Contains("gold : tk2dTextMesh \"6G\"", prize);
            Assert.Equal(56, QuestTests.Count(QuestTests.Avatar(player), 990002));
        }

        [Fact]
        public void AnEggDearerThanTheMeatDoesNotHatch()
        {
            // Dan03 costs more than the 50 meat a fresh avatar holds, so holding it must not hatch
            // it.
            string show = Shows(new PlayerRun().Run("wait 8\ndown Dan03\nwait 3\nshow\nquit\n"))[0];
            Assert.Equal("货币不足", Text(show, "Hint/title"));
            // The tip shows the balance of the currency that ran short: 50 meat.
            Assert.Equal("当前余额：50", Text(show, "Hint/detail"));
            Assert.Matches("CoinShop\\(Clone\\) : CoinShop\n  pay2 : .*Text \"肉  \\$4.99\"\n", show);
            Assert.DoesNotContain("EggEntityLogic", show);
            Assert.Contains("Dan03 : ", show);
            Assert.Equal("50", Text(show, "Rou/Canvas/cost/gold"));
        }

        /// <summary>
        /// Hatches the egg, puts three packs from shelf 1 in the basket and buys them.
        /// </summary>
        const string Packs = "wait 8\n" + Hatch + "click GD_item01/item\nclick GD_item01/item\nclick GD_item01/item\n" + Buy;
        /// <summary>
        /// Drags the pack onto "open" and dumps at 1.2 seconds and again at 4 seconds.
        /// </summary>
        const string Open = "drag desk_cld/desk_package_01/item open\nwait 1.2\nshow\nwait 2.8\nshow\n";

        [Fact]
        public void OpeningAPackLaysOutItsCardsAndCountsThePackDown()
        {
            // shows[0] is after the purchase, shows[1] after a drag onto desk_cld, shows[2] and
            // shows[3] come from Open, and shows[4] is after clicking the first card.
            string[] shows = Shows(new PlayerRun().Run(Packs + "drag desk_cld/desk_package_01/item desk_cld\nwait 1\nshow\n" + Open + "click open_cards_01/item\nwait 1.5\nshow\nquit\n"));
            const string pack = "desk_cld/desk_package_01/Canvas/count/num";
            int packs = Count(shows[0], pack);
            Assert.True(packs >= 3);
            Assert.Equal(packs, Count(shows[1], pack));
            // Dragging onto desk_cld leaves the count unchanged. Opening lowers it by one and lays
            // out cards in slots 01 to 04, leaving 05 empty. Clicking card 1 then removes it from
            // its slot.
            Assert.Equal(packs - 1, Count(shows[3], pack));
            foreach (int card in new[] { 1, 2, 3, 4 }) Assert.Contains("item : ", Part(shows[3], "open_cards_0" + card));
            Assert.DoesNotContain("item : ", Part(shows[3], "open_cards_05"));
            Assert.DoesNotContain("item : ", Part(shows[4], "open_cards_01"));
            Assert.Contains("item : ", Part(shows[4], "open_cards_02"));
        }

        [Fact]
        public void ACardAlreadyOwnedLevelsUpWithANoticeHeldBackWhileThePackOpens()
        {
            // Three openings give dumps in pairs (1,2), (3,4) and (5,6). The notice must be absent
            // 1.2 seconds into the first opening and appear in the later dump of at least one
            // pair.
            string[] shows = Shows(new PlayerRun().Run(Packs + Open + "wait 3\n" + Open + "wait 3\n" + Open + "quit\n"));
            Assert.DoesNotContain("CardLevelUpLogic", shows[1]);
            Assert.Contains(new[] { 2, 4, 6 }, n => Regex.IsMatch(shows[n], "CardLevelUpLogic\n    text : .*Text \".+ 升到了 [2-9] 级！\""));
        }
    }
}
