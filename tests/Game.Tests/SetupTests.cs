/*
 * Drives the hero-selection screen through clicks on scene objects found by hierarchy path, then
 * checks the visible text, the saved game data or which scenes exist. Most tests call OpenSetup
 * first, because no choose-screen path can be found until the game has booted and start has been
 * pressed. The ad test instead changes CanRound between Boot and the start click, so the screen is
 * built with that value. Results are read either from UI components or directly from
 * FileMgr.GameData.
 */
using System.IO;
using Data;
using UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class SetupTests : GameTest
    {
        /// <summary>
        /// Root of the choose screen, and most paths below are built on it, so renaming that prefab
        /// root breaks nearly every test here.
        /// </summary>
        private const string Choose = "choose scene(Clone)/center";

        private void OpenSetup()
        {
            Boot();
            Click("start scene(Clone)/center/start");
        }

        private static string Text(string path)
        {
            // Find returns null for a missing path (other tests assert that), so a wrong path here
            // fails with an exception rather than an assertion.
            return Find(path).GetComponent<Text>().text;
        }

        [Fact]
        public void HeroShowsItsStatsAndGiftsAndLockedHeroesAreRefused()
        {
            OpenSetup();
            // The second hero clone is expected to show intellect 8 in a size-30 tag and to list
            // g_2_1 as its first gift.
            Click(Choose + "/heroes/hero(Clone)#2");
            Assert.StartsWith("<size=30>8</size>", Text(Choose + "/quality/intellect"));
            Assert.Equal("g_2_1", Find(Choose + "/gift1").GetComponent<SkillIconUI>().cardData.Number);
            // Continuing with that hero must be refused with a toast.
            Click(Choose + "/jixu");
            Assert.Equal("法师没有满足使用条件", Text("message3 scene(Clone)/center/Text"));
            // The third hero is also expected to be unusable at a fresh boot: no round data is
            // created and the main scene never opens.
            Click(Choose + "/heroes/hero(Clone)#3");
            Click(Choose + "/jixu");
            Assert.Null(FileMgr.GameData.CurGameRoundData);
            Assert.Null(Find("main scene(Clone)"));
        }

        [Fact]
        public void DifficultyArrowsStopAtBothEndsOfTheUnlockedRange()
        {
            OpenSetup();
            // The left arrow is absent at the lowest level, and after one step right the right
            // arrow is gone, so the unlocked range at boot is exactly two levels.
            Assert.Null(Find(Choose + "/nandu/zuo"));
            Click(Choose + "/nandu/you");
            Assert.Equal("普通", Text(Choose + "/nandu/Text"));
            Assert.Null(Find(Choose + "/nandu/you"));
            Click(Choose + "/nandu/zuo");
            Assert.Equal("简单", Text(Choose + "/nandu/Text"));
        }

        [Fact]
        public void GiftPointsPickAPostCardAndAnExcludedTag()
        {
            OpenSetup();
            Click(Choose + "/gift");
            const string Panel = "Gift scene(Clone)/center/panel";
            // One raise of gift7 is expected to use every remaining point and reach level 1 of 3.
            Click(Panel + "/gift7/jia");
            Assert.Equal("剩余点数：0", Text(Panel + "/left"));
            Assert.Equal("1/3", Text(Panel + "/gift7/level"));
            // The picker writes the chosen card into cards[0] only when choose is pressed.
            Click(Panel + "/gift7/card1/setting");
            Click("card xuanze(Clone)/center/cards/skill3");
            Click("card xuanze(Clone)/center/bg/choose");
            Assert.Equal("z_3_1", FileMgr.GameData.GameGiftData.cards[0]);
            Assert.Equal("治疗", Text(Panel + "/gift7/card1/card name"));
            // Lowering gift7 frees the point for gift8; the final assert shows gift7 back at 0.
            Click(Panel + "/gift7/jian");
            Click(Panel + "/gift8/jia");
            Click(Panel + "/gift8/card1/setting");
            // The second tag clone is stored as 2 in nocardtype[0]; closing, not choosing, keeps
            // that choice.
            Click("card type(Clone)/center/types/card tag(Clone)#2");
            Click("card type(Clone)/center/bg/close");
            Assert.Equal(2, FileMgr.GameData.GameGiftData.nocardtype[0]);
            Assert.Equal("专注", Text(Panel + "/gift8/card1/card name"));
            Assert.Equal(0, FileMgr.GameData.GameGiftData.gifts["gift7"]);
        }

        [Fact]
        public void APickedPostCardIsDroppedWhenATagFilterShowsOtherCards()
        {
            OpenSetup();
            Click(Choose + "/gift");
            const string Panel = "Gift scene(Clone)/center/panel";
            Click(Panel + "/gift7/jia");
            // Remembers the card that raising gift7 already placed in cards[0].
            var card = FileMgr.GameData.GameGiftData.cards[0];
            Click(Panel + "/gift7/card1/setting");
            Click("card xuanze(Clone)/center/cards/skill1");
            // Switching to the Toggle3 filter clears skill1's highlight, so pressing choose leaves
            // cards[0] unchanged.
            Click("card xuanze(Clone)/center/types/Toggle3");
            Assert.False(Find("card xuanze(Clone)/center/cards/skill1").transform.Find("Texiao").gameObject.activeSelf);
            Click("card xuanze(Clone)/center/bg/choose");
            Assert.Equal(card, FileMgr.GameData.GameGiftData.cards[0]);
        }

        [Fact]
        public void CardBookFiltersByTagAndLongPressShowsTheDetails()
        {
            OpenSetup();
            Click(Choose + "/tujian");
            // The Toggle9 filter is expected to leave only skill1, and it is shown with its lock
            // active.
            Click("tujian scene(Clone)/center/card type/Toggle9");
            var card = Find("tujian scene(Clone)/center/cards/skill1");
            Assert.Equal("毒云", card.GetComponent<Card1UI>().cardData.Des_name);
            Assert.True(card.transform.Find("Button/lock").gameObject.activeSelf);
            Assert.Null(Find("tujian scene(Clone)/center/cards/skill2"));
            // Holding the pointer for 0.3 s of simulated time opens the detail popup; releasing
            // and running one frame must close it.
            Engine.PointerDown(card, card.transform.position);
            Host.Wait(0.3f);
            Assert.Equal("毒云", Find("card des(Clone)/skill").GetComponent<Card1UI>().cardData.Des_name);
            Engine.PointerUp(card, card.transform.position);
            Engine.Frame(Host.Dt);
            Assert.Null(Find("card des(Clone)"));
        }

        [Fact]
        public void AdsBankARunAndChargeTheSecretHero()
        {
            Boot();
            // CanRound is set to 0 before the screen is built so the movie button appears;
            // watching it grants one round and hides the button.
            FileMgr.GameData.PlayerData.CanRound = 0;
            Click("start scene(Clone)/center/start");
            Click(Choose + "/movie");
            Assert.Equal(1, FileMgr.GameData.PlayerData.CanRound);
            Assert.Null(Find(Choose + "/movie"));
            Click(Choose + "/heroes/hero(Clone)#3/movie");
            Assert.Equal(1, FileMgr.GameData.PlayerData.secretHero);
            Assert.Equal("可使用1次", Text(Choose + "/heroes/hero(Clone)#3/cost"));
            // The reward must reach Save.json in the test folder at once, not only memory.
            Assert.True(File.Exists(Path.Combine(Folder, "Save.json")));
        }

        [Fact]
        public void CloseGoesBackToTheLoginScreen()
        {
            OpenSetup();
            // Close must bring the start scene back and remove the choose scene.
            Click(Choose + "/close");
            Assert.NotNull(Find("start scene(Clone)"));
            Assert.Null(Find("choose scene(Clone)"));
        }
    }
}
