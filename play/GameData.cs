/*
 * Builds the game's items, speakers, fonts, sound clips and texts in memory. Items and Speakers
 * are created on first access, then kept in static fields, so every later caller gets the same
 * instances. Text reads a file from the Data folder beside the program, and Dialogues uses it to
 * split a level's English and Japanese files into units, paired by position.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Play
{
    /// <summary>
    /// The game's assets in their plainest form, made once and shared by every scene as Unity's
    /// assets are: the ItemList, the SpeakerList, the texts in play/Data, and blank fonts, sprites
    /// and clips.
    /// </summary>
    public static class GameData
    {
        /// <summary>itemID is the index; the loading scene's starting items pick them by index.</summary>
        static readonly string[,] ItemNames =
        {
            { "Acorns", "どんぐり" }, { "Bird Toy", "鳥のおもちゃ" }, { "Water", "水" }, { "Sgt's cigar", "軍曹の葉巻" },
            { "Dog Chew", "犬のガム" }, { "Dry Leaves", "枯れ葉" }, { "Hand Grenade", "手榴弾" }, { "Electricity", "電気" },
            { "Gel", "ジェル" }, { "Duct Tape", "ダクトテープ" }, { "Info 1918", "1918年の情報" }, { "Knife", "ナイフ" },
            { "Dried Matches", "乾いたマッチ" }, { "Twigs", "小枝" }, { "Piece of Metal", "金属片" }, { "Shovel", "シャベル" },
            { "Sandbags", "土のう" }, { "Wet Matches", "湿ったマッチ" },
        };

        /// <summary>In the order of DialogueManager's speaker tags.</summary>
        static readonly string[,] SpeakerNames =
        {
            { "Kyle", "カイル" }, { "Ana", "アナ" }, { "Ana", "アナ" }, { "Ana", "アナ" }, { "Doctor", "医者" },
            { "Max", "マックス" }, { "Max", "マックス" }, { "Naomi", "ナオミ" }, { "Jikyle", "ジキル" },
            { "Naolami", "ナオラミ" }, { "Naolami", "ナオラミ" }, { "Delanna", "デラナ" }, { "Lex", "レックス" },
            { "Enemy", "敵" }, { "Radio", "ラジオ" }, { "Soul", "魂" }, { "Aircraft", "航空機" },
        };

        /// <summary>
        /// Null until the first get of Items or Speakers; the getters never reset them.
        /// </summary>
        static ItemList items;
        static SpeakerList speakers;

        /// <summary>
        /// Static readonly, so every component given a font gets one of these two same instances.
        /// </summary>
        public static readonly Font FontENG = new Font { name = "English font" };
        public static readonly Font FontJPN = new Font { name = "Japanese font" };

        public static ItemList Items
        {
            get
            {
                if (items == null)
                {
                    // Each row becomes one Item with itemID equal to its row, its English name as
                    // both the object name and itemName, and a sprite named after it; row 2 gives
                    // item 2, "Water".
                    items = ScriptableObject.CreateInstance<ItemList>();
                    items.Items = new Item[ItemNames.GetLength(0)];
                    for (int i = 0; i < items.Items.Length; i++)
                    {
                        Item item = ScriptableObject.CreateInstance<Item>();
                        item.name = item.itemName = ItemNames[i, 0];
                        item.itemName_JPN = ItemNames[i, 1];
                        item.itemID = i;
                        item.itemSprite = new Sprite { name = item.itemName };
                        items.Items[i] = item;
                    }
                }
                return items;
            }
        }

        public static SpeakerList Speakers
        {
            get
            {
                if (speakers == null)
                {
                    // Duplicate names such as the three Ana rows stay separate entries, because a
                    // speaker is chosen by position and not by name.
                    speakers = ScriptableObject.CreateInstance<SpeakerList>();
                    speakers.speakers = new Speaker[SpeakerNames.GetLength(0)];
                    for (int i = 0; i < speakers.speakers.Length; i++)
                    {
                        Speaker speaker = ScriptableObject.CreateInstance<Speaker>();
                        speaker.speakerName_ENG = SpeakerNames[i, 0];
                        speaker.speakerName_JPN = SpeakerNames[i, 1];
                        speaker.speakerFace = new Sprite { name = SpeakerNames[i, 0] + " face" };
                        speakers.speakers[i] = speaker;
                    }
                }
                return speakers;
            }
        }

        public static AudioClip Clip(string name)
        {
            // Not cached: two calls with the same name give two distinct clips.
            return new AudioClip { name = name };
        }

        public static TextAsset Text(string file)
        {
            // Windows line endings become "\n", because Dialogues finds headers with IndexOf('\n')
            // and trims with TrimEnd('\n').
            return new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", file)).Replace("\r\n", "\n")) { name = file };
        }

        /// <summary>
        /// A level's DialogueList from Data/Dialogues/N.eng.txt and N.jpn.txt: each unit starts with a
        /// line "=== Checkpoint", the checkpoint the unit saves (SelectCheckpoint saves none).
        /// </summary>
        public static List<DialogueUnit> Dialogues(int index)
        {
            List<DialogueUnit> units = new List<DialogueUnit>();
            // Units are matched by index: the English header decides the checkpoint, and the
            // Japanese header is skipped. The Japanese file must hold at least as many units as
            // the English one.
            string[] eng = Units(Text("Dialogues/" + index + ".eng.txt").text);
            string[] jpn = Units(Text("Dialogues/" + index + ".jpn.txt").text);
            for (int i = 0; i < eng.Length; i++)
            {
                // For a unit "HSPOpeningDone\nHello\n\n", header is 14, so the checkpoint is
                // parsed from "HSPOpeningDone" and the text is "Hello". Enum.Parse throws on a
                // name that CheckPoints lacks.
                int header = eng[i].IndexOf('\n');
                units.Add(new DialogueUnit
                {
                    checkpointToSave = (CheckPoints)Enum.Parse(typeof(CheckPoints), eng[i].Substring(0, header).Trim()),
                    textAssetENG = new TextAsset(eng[i].Substring(header + 1).TrimEnd('\n')),
                    textAssetJPN = new TextAsset(jpn[i].Substring(jpn[i].IndexOf('\n') + 1).TrimEnd('\n')),
                });
            }
            return units;
        }

        static string[] Units(string text)
        {
            // RemoveEmptyEntries drops the empty piece before a leading "=== ". Text before the
            // first header would become a unit of its own.
            return text.Split(new[] { "=== " }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
