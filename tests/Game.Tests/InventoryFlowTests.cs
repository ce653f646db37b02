/*
 * Checks the inventory: items picked up by tapping story objects, selection by tapping slots, use
 * of an item on a target, and slots rebuilt when a level loads. Story objects are made by
 * Tappable, which wires a PointerClick EventTrigger to a SmartUtilities call, so Harness.Tap
 * reaches the pickup and use code through a real tap. After each change
 * GameManager.instance.Load() rereads the save. The asserts then check the stored inventory, a map
 * from item id to slot index, and the stored checkpoints, not only what the slots show.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

using static Game.Tests.Harness;

namespace Game.Tests
{
    public class InventoryFlowTests
    {
        /// <summary>
        /// Looks the Inventory up on every use, so it still finds the new object after a scene
        /// reload.
        /// </summary>
        static Inventory Slots => Harness.Find("Inventory").GetComponent<Inventory>();

        /// <summary>
        /// Each slot image has a child named Sparkle, whose Image is enabled while that slot's item
        /// is selected.
        /// </summary>
        static Image Sparkle(int slot) => Slots.itemImages[slot].transform.Find("Sparkle").GetComponent<Image>();

        /// <summary>A story object near the player whose tap (its EventTrigger) calls SmartUtilities.</summary>
        static SmartUtilities Tappable(string name, System.Action<SmartUtilities> tap)
        {
            GameObject go = new GameObject(name);
            go.AddComponent<SpriteRenderer>();
            SmartUtilities smart = go.AddComponent<SmartUtilities>();
            EventTrigger.Entry click = new EventTrigger.Entry { eventID = EventTriggerType.PointerClick };
            // The listener closes over smart, so a tap runs the given action on this object's own
            // SmartUtilities.
            click.callback.AddListener(() => tap(smart));
            go.AddComponent<EventTrigger>().triggers.Add(click);
            return smart;
        }

        /// <summary>
        /// Builds a pickup that runs MasterPickupItem when tapped. It names the item by id, the
        /// checkpoint to save, and itself as the object that disappears.
        /// </summary>
        static void Pickup(string name, int item, CheckPoints checkpoint)
        {
            SmartUtilities smart = Tappable(name, s => s.MasterPickupItem());
            smart.itemPickup = true;
            Initiator_ItemPickup pickup = smart.gameObject.AddComponent<Initiator_ItemPickup>();
            pickup.itemToPickup = Item(item);
            pickup.checkpointToSave = checkpoint;
            pickup.objToDisappear = new[] { smart.gameObject };
        }

        // Pickups fill the slots in the saved language and are saved, a selected item is used
        // on its target, and the slots come back on the next load.
        [Fact]
        public void PickedItemsFillTheSlotsAndTheSelectedOneIsUsedOnItsTarget()
        {
            Harness.Level(6);
            // Switching to Japanese before any pickup means the slot names are written in
            // Japanese.
            Harness.Send("PanelSettings", "SwitchToJapanese");
            ParticleSystem sparks = null;
            Harness.Story(() =>
            {
                Pickup("Acorns", 0, CheckPoints.FSTAcornsPickedup);
                Pickup("Twigs", 13, CheckPoints.FSTWoodSticksPickedup);
                SmartUtilities box = Tappable("MatchBox", s => s.MasterUseItem(0));
                box.itemUse = true;
                Initiator_ItemUse use = box.gameObject.AddComponent<Initiator_ItemUse>();
                use.itemUseParticles = sparks = new GameObject("UseSparks").AddComponent<ParticleSystem>();
                use.itemsToBeUsed = new[] { new Initiator_ItemUse.ItemsToUse { itemToBeUsed = Item(0), checkpointToSave = CheckPoints.FSTMatchBoxPickedup } };
            });
            Harness.Wait(0.1f);
            Assert.True(Harness.Tap("Acorns"));
            Assert.True(Harness.Tap("Twigs"));
            // After both pickups hintID is 1, and within 1.1 s the tapped pickup has been
            // deactivated.
            Assert.Equal(1, GameManager.instance.hintID);
            Harness.Wait(1.1f);
            Assert.False(Harness.Find("Acorns").activeSelf);
            Assert.Equal(new[] { "どんぐり", "小枝" }, Slots.itemNames.Take(2).Select(t => t.text));
            GameManager.instance.Load();
            // The save maps each id to its slot in pickup order: acorns (id 0) in slot 0, twigs
            // (id 13) in slot 1.
            Assert.Equal(new Dictionary<int, int> { { 0, 0 }, { 13, 1 } }, GameManager.instance.inventory);
            Assert.Contains("FSTAcornsPickedup", GameManager.instance.checkPoints);

            // Tapping a slot selects its item and lights its sparkle, and tapping it again
            // deselects it. Selecting slot 1 and then slot 0 moves the selection and turns slot
            // 1's sparkle off.
            Assert.True(Harness.Tap("Slot0"));
            Assert.Equal("Acorns", GameManager.instance.selectedItemName);
            Assert.True(Sparkle(0).enabled);
            Harness.Wait(0.5f);
            Assert.True(Harness.Tap("Slot0"));
            Assert.Null(GameManager.instance.selectedItemName);
            Assert.False(Sparkle(0).enabled);
            Harness.Wait(0.5f);
            Assert.True(Harness.Tap("Slot1"));
            Harness.Wait(0.5f);
            Assert.True(Harness.Tap("Slot0"));
            Assert.Equal("Acorns", GameManager.instance.selectedItemName);
            Assert.False(Sparkle(1).enabled);

            // With acorns selected, tapping the match box uses item 0. Slot 0 empties at once, the
            // use particles play and hintID moves to 2, and the slot's image is hidden by 0.3 s.
            // The save then drops id 0 and holds the use checkpoint.
            Assert.True(Harness.Tap("MatchBox"));
            Assert.Null(Slots.items[0]);
            Assert.True(sparks.isPlaying);
            Assert.Equal(2, GameManager.instance.hintID);
            Harness.Wait(0.3f);
            Assert.False(Slots.itemImages[0].enabled);
            GameManager.instance.Load();
            Assert.Equal(new Dictionary<int, int> { { 13, 1 } }, GameManager.instance.inventory);
            Assert.Contains("FSTMatchBoxPickedup", GameManager.instance.checkPoints);

            // After reloading scene 6, the acorn pickup is hidden because its checkpoint is saved,
            // and it is not added again. Slot 0 stays empty, and twigs return to slot 1 under
            // their Japanese name.
            SceneManager.LoadScene(6);
            Engine.Step();
            Harness.Story(() =>
            {
                Pickup("Acorns", 0, CheckPoints.FSTAcornsPickedup);
                // A pickup whose checkpoint is SelectCheckpoint stores no checkpoint when tapped.
                Pickup("Pebble", 5, CheckPoints.SelectCheckpoint);
            });
            Harness.Wait(0.1f);
            Assert.False(Harness.Find("Acorns").activeSelf);
            Assert.Null(Slots.items[0]);
            Assert.False(Slots.itemImages[0].enabled);
            Assert.Same(Item(13), Slots.items[1]);
            Assert.Equal("小枝", Slots.itemNames[1].text);
            Assert.True(Harness.Tap("Pebble"));
            Assert.DoesNotContain("SelectCheckpoint", GameManager.instance.checkPoints);
        }

        // Each chapter's starting items are rebuilt in the level by their saved slots; a seventh
        // item finds no slot, and removing an item that isn't held changes nothing.
        [Fact]
        public void StartingItemsComeBackInTheirSlotsAndAFullOrMissingSlotChangesNothing()
        {
            // Maps each chapter to the item ids expected in slots 0, 1, 2 and so on when that
            // chapter starts.
            var starts = new Dictionary<int, int[]>
            {
                { 4, new[] { 8, 10 } }, { 8, new[] { 12, 14, 2 } }, { 9, new[] { 12, 2, 11 } }, { 10, new[] { 12, 3, 7 } },
                { 11, new[] { 12, 3, 7 } }, { 12, new[] { 12, 3 } }, { 7, new[] { 13, 5, 17, 14 } },
            };
            foreach (var start in starts)
            {
                Harness.Level(start.Key);
                // Slots past the starting items are null, six slots in all. The save lists each id
                // with its slot index, for example chapter 4 gives slots 8, 10 and four nulls,
                // with 8 in slot 0 and 10 in slot 1.
                Assert.Equal(start.Value.Select(Harness.Item).Concat(new Item[6 - start.Value.Length]), Slots.items);
                Assert.Equal(start.Value.Select((id, slot) => (id, slot)), GameManager.instance.inventory.Select(p => (p.Key, p.Value)).OrderBy(p => p.Value));
            }

            // The asserted keys show chapter 7 is loaded here with four items, so two more adds
            // fill all six slots. Slot 5 then holds item 1, and tapping it selects that item.
            Slots.AddItem(Item(0));
            Slots.AddItem(Item(1));
            Assert.True(Harness.Tap("Slot5"));
            string[] before = Slots.itemNames.Select(t => t.text).ToArray();
            // A third add finds no free slot, and removing item 6, which is not held, changes
            // nothing: the names, the selection and the saved keys stay as they were.
            Slots.AddItem(Item(2));
            Slots.RemoveItem(Item(6));
            Assert.Equal(before, Slots.itemNames.Select(t => t.text));
            Assert.Equal("Bird Toy", GameManager.instance.selectedItemName);
            GameManager.instance.Load();
            Assert.Equal(new[] { 0, 1, 5, 13, 14, 17 }, GameManager.instance.inventory.Keys.OrderBy(k => k));
        }
    }
}
