/*
 * These tests check the game table loader against the shipped setting XML: lookup by id and by
 * index, key ranges, tables with computed keys, grouped map tables, and loading when a reader
 * gives no table. Most tests only read the tables that the GameHarness class fixture loaded at
 * boot. The last test calls both load stages itself with a reader delegate, then reloads one table
 * from disk. SettingFolder and ReadSetting find and open a setting file in the same way as the
 * game's own reader.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using TELRELIN.GameData;
using Xunit;

namespace TELRELIN.Tests
{
    /// <summary>
    /// The table loader on the shipped setting XML: keys, ranges, custom keys, missing tables.
    /// The tables are the ones the game loaded at its boot (GameHarness), because several tables
    /// register their rows in static lists that a second load would repeat.
    /// </summary>
    public class GameDataTests : IClassFixture<GameHarness>
    {
        /// <summary>
        /// Tries the build output's Resources/setting first. It then walks up through each parent
        /// of the output folder looking for 001_TELRELIN/Resources/setting, so the tests run with
        /// copied resources or from a checkout. It throws if neither is found.
        /// </summary>
        static string SettingFolder()
        {
            string local = Path.Combine(AppContext.BaseDirectory, "Resources", "setting");
            if (Directory.Exists(local))
                return local;
            // The walk stops at the filesystem root, where Parent is null.
            for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                string repo = Path.Combine(dir.FullName, "001_TELRELIN", "Resources", "setting");
                if (Directory.Exists(repo))
                    return repo;
            }
            throw new DirectoryNotFoundException("Resources/setting");
        }

        /// <summary>
        /// Reads setting/&lt;name&gt;.xml as GameMainObject.XmlReaderFunc does: null for "set" and for
        /// a missing file.
        /// </summary>
        static XmlTextReader ReadSetting(string name)
        {
            if (name == "set")
                return null;
            string path = Path.Combine(SettingFolder(), name + ".xml");
            if (!File.Exists(path))
                return null;
            // The whole file is read into a string first, so no file handle stays open while the
            // loader reads.
            return new XmlTextReader(new StringReader(File.ReadAllText(path)));
        }

        [Fact]
        public void ShippedTablesLoadAndGetDataFindsRowsById()
        {
            _CONNECTION_ server = _GAMEDATA_<uint, _CONNECTION_>.GetData(1);
            Assert.Equal("127.0.0.1", server.pIP);
            Assert.Equal((byte)1, server.cLocal);
            // Index 0 holds the same object as id 1, and there is no row at index 1.
            Assert.Same(server, _GAMEDATA_<uint, _CONNECTION_>.GetByIndex(0));
            Assert.Null(_GAMEDATA_<uint, _CONNECTION_>.GetByIndex(1));

            Assert.Equal("Notice", _GAMEDATA_<uint, _STRINGDATA_>.GetData(1011).pString);
            // The table's own GetData returns a row whose id matches the key it was asked for.
            Assert.Equal(1011u, _STRINGDATA_.GetData(1011).id);
            Assert.Null(_GAMEDATA_<uint, _STRINGDATA_>.GetData(999999));
            // A word containing '<' is filtered, while a plain two-word name is not.
            Assert.True(_STRINGDATA_.IsFilterWord("a<b"));
            Assert.False(_STRINGDATA_.IsFilterWord("Red Fox"));

            _ADVENTURERDATA_ adventurer = _GAMEDATA_<uint, _ADVENTURERDATA_>.GetData(1001);
            Assert.Equal(_GAMEDATA_.AtkType.ADVENTURE_TYPE_MELEE, adventurer.cType);
            Assert.Equal(_GAMEDATA_.Race.PHYSIQUE, adventurer.cRace);
            // Attr and Add hold different values for the same field, so each is read from its own
            // columns.
            Assert.Equal(1200, adventurer.Attr.nMaxHP);
            Assert.Equal(6000, adventurer.Add.nMaxHP);

            // Numbered columns start at 1: param1..param7.
            _VIPDATA_ vip = _GAMEDATA_<uint, _VIPDATA_>.GetData(2);
            // param1 lands in nParam[0] and param7 in nParam[6].
            Assert.Equal(new[] { 2, 2, 2, 1100, 1100, 1100, 1100 }, vip.nParam);

            // Level 1 needs 0 experience, and the player level caps at 99.
            Assert.Equal(0L, _EXPDATA_.g_PlayerExp.GetExp(1));
            Assert.Equal(99, _EXPDATA_.g_PlayerExp.GetMaxLevel());
            Assert.Equal(30, _EXPDATA_.g_MallCost.GetMallCost(_EXPDATA_.MALL_DRAWCARDONE));

            _STORYDATA_ story = _GAMEDATA_<uint, _STORYDATA_>.GetData(101);
            Assert.Equal(_GAMEDATA_.StoryType.ADVENTURER_STORY, story.cType);
            Assert.Equal(new uint[] { 1001 }, story.uFinterm1);
            // Assert.Empty fails on null, so an unset finish-term list must still be an empty
            // array.
            Assert.Empty(story.uFinterm2);
            Assert.Equal(2, _STORYDATA_.GetMainStory(0).Count);
        }

        [Fact]
        public void RangeDataGivesTheRowsBetweenBothKeysInKeyOrder()
        {
            // Both bounds are inclusive, so 1024..1034 gives 11 rows, ascending from 1024 to 1034.
            List<_STRINGDATA_> sortNames = _GAMEDATA_<uint, _STRINGDATA_>.RangeData(1024, 1034);
            Assert.Equal(11, sortNames.Count);
            Assert.Equal(1024u, sortNames[0].id);
            Assert.Equal(1034u, sortNames[10].id);
            Assert.Equal("By date", sortNames[0].pString);

            // Equal bounds give one row.
            Assert.Single(_GAMEDATA_<uint, _STRINGDATA_>.RangeData(1011, 1011));
            Assert.Empty(_GAMEDATA_<uint, _STRINGDATA_>.RangeData(999990, 999999));
            // Reversed bounds give an empty list and do not throw.
            Assert.Empty(_GAMEDATA_<uint, _STRINGDATA_>.RangeData(1034, 1024));
        }

        [Fact]
        public void CustomKeyFuncTablesKeyTheirRowsAsTheirKeyFuncSays()
        {
            // Tutorial rows of one id take consecutive keys from id * 65536, in file order.
            List<_TUTORIALDATA_> steps = _TUTORIALDATA_.Range(2);
            // More than one step is needed so the loop also checks a key past the first.
            Assert.True(steps.Count > 1);
            for (int i = 0; i < steps.Count; i++)
                Assert.Equal(2u * 65536u + (uint)i, steps[i].id);
            Assert.Equal(_TUTORIALDATA_.Type.SUMMARY, steps[0].cType);
            Assert.Equal(steps[1], _GAMEDATA_<uint, _TUTORIALDATA_>.GetData(2u * 65536u + 1u));

            // Rank-up rows are keyed by race * 65536 + atk_type * 256 + now_rank.
            _RANKUPDATA_ rankUp = _GAMEDATA_<uint, _RANKUPDATA_>.GetData(1u * 65536u + 1u * 256u + 2u);
            Assert.Equal(2000L, rankUp.lCrystal);
            Assert.Equal(new[] { 1001, 1001, 0, 0, 0 }, rankUp.nMaterial);
        }

        [Fact]
        public void MapTablesGroupPointsByVestigesAndVestigesByDegree()
        {
            SortedList<uint, _POINTDATA_> map = _POINTDATA_.GetMapData(1);
            // The SortedList keeps point keys ascending.
            Assert.Equal(new uint[] { 1, 2 }, new uint[] { map.Keys[0], map.Keys[1] });
            Assert.All(map.Values, point => Assert.Equal(1u, point.ugroup));
            // An unknown map gives an empty list, not null.
            Assert.Empty(_POINTDATA_.GetMapData(99));

            Assert.Contains(1u, _VESTIGESDATA_.GetDegreeKind());
            Assert.All(_VESTIGESDATA_.GetDegressDataList(1).Values, vestiges => Assert.Equal(1u, vestiges.uType));
            Assert.Equal(1, _VESTIGESDATA_.GetDegreeLimitLV(1));

            _PECULIARITYDATA_ pec = _GAMEDATA_<uint, _PECULIARITYDATA_>.GetData(1);
            Assert.Equal(10, pec.AttrRate.nATK);
            // cRange is stored as a byte, so the enum is cast before comparing.
            Assert.Equal((byte)_GAMEDATA_.AtkType.ADVENTURE_TYPE_MELEE, pec.cRange);
        }

        [Fact]
        public void MissingTablesAreSkippedAndKeepTheirRows()
        {
            // Records every table name the loaders ask for.
            List<string> asked = new List<string>();
            _GAMEDATA_.XmlReaderFunc onlyNames = delegate (string name)
            {
                asked.Add(name);
                // Every name except randomname gets null, so every other table is skipped and
                // keeps the rows loaded at boot.
                if (name != "randomname")
                    return null;
                return new XmlTextReader(new StringReader("<rows><row id=\"1\" first=\"New\" last=\"Name\"/></rows>"));
            };
            // Both stages use the same reader, so every table name is asked for.
            _GAMEDATA_.LoadDataFromXML1(onlyNames);
            _GAMEDATA_.LoadDataFromXML2(onlyNames);

            // "set" is asked for and every reader answers null for it, so _SETDATA_ stays empty.
            Assert.Contains("set", asked);
            Assert.Equal(0, _GAMEDATA_<uint, _SETDATA_>.GetMaxCount());
            Assert.Null(_GAMEDATA_<uint, _SETDATA_>.GetData(1));
            Assert.Contains("string", asked);
            // The connection and string rows survive even though their readers returned null.
            Assert.Equal("127.0.0.1", _GAMEDATA_<uint, _CONNECTION_>.GetData(1).pIP);
            Assert.Equal("Notice", _STRINGDATA_.GetData(1011).pString);
            // The one inline row replaces the shipped rows rather than being added to them, so the
            // count is 1.
            Assert.Equal(1, _GAMEDATA_<uint, _RANDOMNAMEDATA_>.GetMaxCount());
            Assert.Equal("New", _GAMEDATA_<uint, _RANDOMNAMEDATA_>.GetData(1).pFirst);

            // Back to the shipped names.
            _GAMEDATA_.LoadDataFromXML1(name => name == "randomname" ? ReadSetting(name) : null);
            Assert.Equal(8, _GAMEDATA_<uint, _RANDOMNAMEDATA_>.GetMaxCount());
        }
    }
}
