/*
 * Drives the pack screen with the same clicks and pointer events the game receives, then checks
 * the result in the saved bag data (curSkills, curEquips, equips, cards) as well as in the scene.
 * Each test starts a run, adds its equipment and cards through FileMgr, and opens the pack from
 * the map's Pack button through OpenPack. Reopen closes and reopens the pack so that cards added
 * in between are read in again. Objects are found by scene path, so a renamed prefab or slot
 * breaks these paths.
 */
using System.Linq;
using Data;
using Entity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class BackpackTests : GameTest
    {
        /// <summary>
        /// Slot objects are numbered from 1 while the bag arrays count from 0, so skill bg5 is
        /// curSkills[4] and weapon bg3 is curEquips[2], as the assertions below show.
        /// </summary>
        private const string Pack = "Pack scene(Clone)/center/";

        /// <summary>
        /// Starts a run, puts the given equipment and cards in the bag, then opens the pack from the map.
        /// </summary>
        private void OpenPack(string[] equips, params string[] cards)
        {
            StartRun();
            foreach (string name in equips)
            {
                FileMgr.AddEquip(EquipMgr.GetEquipByName(name));
            }
            foreach (string name in cards)
            {
                FileMgr.AddCard(JsonDataMgr.GetSkillDataByName(name));
            }
            // The pack opens only after the adds, so it is built with these items already in the
            // bag.
            Click("main scene(Clone)/right down/Pack");
        }

        /// <summary>
        /// Drags the object at path, hovering over, as the host's drag command does, then leaves over.
        /// </summary>
        private static void Drag(string path, string over)
        {
            var go = Find(path);
            Assert.True(go != null, "no object " + path);
            Engine.BeginDrag(go, go.transform.position);
            Engine.Frame(Host.Dt);
            // The target is looked up after the first frame and entered before Drag and EndDrag,
            // so the drop arrives while the pointer is over it; PointerExit comes only after
            // EndDrag.
            var target = Find(over);
            Engine.PointerEnter(target);
            Engine.Drag(go, Vector2.zero);
            Engine.Frame(Host.Dt);
            Engine.EndDrag(go, Vector2.zero);
            Engine.PointerExit(target);
            Engine.Frame(Host.Dt);
        }

        /// <summary>
        /// Read through FileMgr on every use rather than cached, so after LoadGame replaces
        /// GameData the last test sees the loaded bag.
        /// </summary>
        private static BackpackData Bag => FileMgr.GameData.BackpackData;

        [Fact]
        public void ACardGoesIntoAnEmptySkillSlotAndStaysThere()
        {
            OpenPack(new string[0]);
            // The card object is taken before the drag so that Assert.Same can check that this
            // object, not a copy, ends up in curSkills[4].
            var card = Find(Pack + "skillPack/skill(Clone)").GetComponent<UI.Card1UI>().cardData;
            Drag(Pack + "skillPack/skill(Clone)", Pack + "curSkillPack/skill bg5");
            Assert.Same(card, Bag.curSkills[4]);
            Assert.Empty(Bag.cards);
            Assert.NotNull(Find(Pack + "curSkillPack/skill bg5/skill(Clone)"));

            // Dragging the filled slot onto the equipment drop area, and its card back to the
            // skill area, are both expected to change nothing.
            Drag(Pack + "curSkillPack/skill bg5", Pack + "equips_overtake");
            Drag(Pack + "curSkillPack/skill bg5/skill(Clone)", Pack + "skillPack");
            Assert.Same(card, Bag.curSkills[4]);
            Assert.Empty(Bag.cards);
        }

        [Fact]
        public void EquipmentGoesOnlyToItsSlotsSwapsWhatWasWornAndChangesTheMapStats()
        {
            OpenPack(new[] { "w_2", "w_3", "w_4" });
            // Each later drag takes the first weapon(Clone) that Find returns in the equipment
            // area, which the assertions expect to be Bag.equips[0].
            var sword = Bag.curEquips[0];
            var mail = Bag.curEquips[2];
            var att = Find("main scene(Clone)/leftup/quality/Att").GetComponent<Text>().text;
            // Slots 3 and 4 must refuse the two-handed item, so it is still first in the bag
            // afterwards.
            foreach (var wrong in new[] { "weapon bg3", "weapon bg4" })
            {
                Drag(Pack + "equipPack/weapon(Clone)", Pack + "curEquipPack/" + wrong);
            }
            Assert.Equal(EquipType.twohand, Bag.equips[0].type);
            // On slot 1 it replaces the worn sword, which goes back into the bag.
            Drag(Pack + "equipPack/weapon(Clone)", Pack + "curEquipPack/weapon bg1");
            Assert.Equal(EquipType.twohand, Bag.curEquips[0].type);
            Assert.Contains(sword, Bag.equips);
            Assert.True(Find(Pack + "enableUi2") != null);

            // The next item, w_3, replaces the mail in slot 3, and the mail returns to the bag.
            Drag(Pack + "equipPack/weapon(Clone)", Pack + "curEquipPack/weapon bg3");
            Assert.Equal("w_3", Bag.curEquips[2].number);
            Assert.NotSame(mail, Bag.curEquips[2]);
            Assert.Contains(mail, Bag.equips);
            Drag(Pack + "equipPack/weapon(Clone)", Pack + "curEquipPack/weapon bg5");
            Assert.Equal(EquipType.ornament, Bag.curEquips[4].type);

            Click("Pack scene(Clone)/right up/Close");
            // att was read before any change; closing the pack must refresh the map's attack text.
            Assert.NotEqual(att, Find("main scene(Clone)/leftup/quality/Att").GetComponent<Text>().text);
        }

        [Fact]
        public void AWornRingDraggedOntoTheOtherWornRingSwapsThem()
        {
            OpenPack(new[] { "w_4" });
            // After w_4 goes into slot 5, slots 4 and 5 both hold rings; dropping one onto the
            // other must exchange them and add nothing to the bag.
            Drag(Pack + "equipPack/weapon(Clone)", Pack + "curEquipPack/weapon bg5");
            var ring1 = Bag.curEquips[3];
            var ring2 = Bag.curEquips[4];
            Drag(Pack + "curEquipPack/weapon bg4/weapon(Clone)", Pack + "curEquipPack/weapon bg5");
            Assert.Same(ring2, Bag.curEquips[3]);
            Assert.Same(ring1, Bag.curEquips[4]);
            Assert.Empty(Bag.equips);
        }

        [Fact]
        public void UnequipToTheEquipmentAreaWhenTheBagHasRoomAndDiscardOnTheDropTarget()
        {
            // Sixteen copies fill the bag, so unequipping has nowhere to go: the slot keeps the
            // sword and a message3 scene appears.
            OpenPack(Enumerable.Repeat("w_3", 16).ToArray());
            var sword = Bag.curEquips[0];
            Drag(Pack + "curEquipPack/weapon bg1", Pack + "equips_overtake");
            Assert.Same(sword, Bag.curEquips[0]);
            Assert.NotNull(Find("message3 scene(Clone)"));

            Drag(Pack + "equipPack/weapon(Clone)", Pack + "delete/drop");
            Drag(Pack + "skillPack/skill(Clone)", Pack + "delete/drop");
            // Deleting one item and the only card frees a place: 16 equips become 15.
            Assert.Equal(15, Bag.equips.Count);
            Assert.Empty(Bag.cards);
            Drag(Pack + "curEquipPack/weapon bg1", Pack + "equips_overtake");
            Assert.Null(Bag.curEquips[0]);
            // The unequipped sword is appended at the end of the list, index 15.
            Assert.Same(sword, Bag.equips[15]);
        }

        [Fact]
        public void ASkillUpgradesWithTwoThenThreeDuplicatesAndNotWithFewer()
        {
            OpenPack(new string[0], "z_1_1");
            // One added copy shows no upgrade button; after a second copy, clicking the button
            // turns curSkills[0] into z_1_2 and uses up every z_1_1 card.
            Assert.Null(Find(Pack + "skillUpPack/skill up1"));
            Reopen("z_1_1");
            Click(Pack + "skillUpPack/skill up1");
            Assert.Equal("z_1_2", Bag.curSkills[0].Number);
            Assert.False(Bag.cards.ContainsKey("z_1_1"));

            Reopen("z_1_1", "z_1_1");
            // The next step needs more: two added copies show no button, a third does, and the
            // upgrade gives z_1_3.
            Assert.Null(Find(Pack + "skillUpPack/skill up1"));
            Reopen("z_1_1");
            Click(Pack + "skillUpPack/skill up1");
            Assert.Equal("z_1_3", Bag.curSkills[0].Number);
            Assert.False(Bag.cards.ContainsKey("z_1_1"));
        }

        /// <summary>
        /// Closes the pack, adds cards to the bag (as a reward would) and opens it again.
        /// </summary>
        private static void Reopen(params string[] cards)
        {
            // Closing before AddCard and opening again afterwards rebuilds the pack, so the
            // upgrade button is looked up in a pack that holds the new cards.
            Click("Pack scene(Clone)/right up/Close");
            foreach (string name in cards)
            {
                FileMgr.AddCard(JsonDataMgr.GetSkillDataByName(name));
            }
            Click("main scene(Clone)/right down/Pack");
        }

        [Fact]
        public void LongPressShowsTheDetailsOfACardAndOfEquipment()
        {
            OpenPack(new string[0]);
            foreach (var (path, des) in new[] { ("skillPack/skill(Clone)", "card des(Clone)"), ("curEquipPack/weapon bg1/weapon(Clone)", "weapon compare(Clone)") })
            {
                var go = Find(Pack + path);
                Engine.PointerDown(go, Vector2.zero);
                // The pointer stays down for 0.3 seconds to count as a long press; after release,
                // one more frame must clear SceneMgr.SingleDesUi.
                Host.Wait(0.3f);
                Assert.Equal(des, SceneMgr.SingleDesUi.name);
                Engine.PointerUp(go, Vector2.zero);
                Engine.Frame(Host.Dt);
                Assert.Null(SceneMgr.SingleDesUi);
            }
        }

        [Fact]
        public void CloseRebuildsTheMapAndSavesTheNewEquipmentAndSkills()
        {
            OpenPack(new string[0]);
            // The map instance before closing; NotSame after closing shows that Close builds a new
            // one.
            var map = Scene.MainScene.GetMe();
            Drag(Pack + "curEquipPack/weapon bg1", Pack + "equips_overtake");
            Drag(Pack + "skillPack/skill(Clone)", Pack + "curSkillPack/skill bg5");
            Click("Pack scene(Clone)/right up/Close");
            Assert.Null(Find("Pack scene(Clone)"));
            Assert.NotSame(map, Scene.MainScene.GetMe());

            // Nulling GameData before LoadGame makes the next assertions read only what was saved.
            FileMgr.GameData = null;
            FileMgr.LoadGame();
            Assert.Null(Bag.curEquips[0]);
            Assert.Single(Bag.equips);
            Assert.NotNull(Bag.curSkills[4]);
            Assert.Empty(Bag.cards);
        }
    }
}
