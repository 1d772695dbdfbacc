/*
 * Drives the battle simulation on the shipped data tables. Probe is a vestiges battle that exposes
 * each battler's calculated attributes and its attack-type coefficient, so the tests can recompute
 * expected numbers. Adventurer and Protocol build the team and the seeded creation message. Play
 * repeats StartMain followed by ExecuteMain until a winner is set, and logs each action result as
 * "type owner text". The tests use that loop or log to check that a seed replays the same way,
 * that activity type 1 yields a chaos battle, the damage and healing formulas, and that the dead
 * never attack.
 */
using System.Collections.Generic;
using TELRELIN.GameData;
using TELRELIN.Network.Protocols.GameClient.GameServer;
using Xunit;

namespace TELRELIN.Tests
{
    /// <summary>
    /// The battle simulation (BattleAI and its kinds) on the shipped tables: a seeded battle
    /// replays the same, damage and healing follow the magic table's rule, the dead act no more.
    /// </summary>
    public class BattleRuleTests : IClassFixture<GameHarness>
    {
        /// <summary>Skills in table order and the team in slot order: one press of start.</summary>
        static readonly byte[] Block = { 228, 228, 228, 36 };

        /// <summary>
        /// The harness is accepted but not stored; every lookup here goes through the static
        /// game-data tables.
        /// </summary>
        public BattleRuleTests(GameHarness game)
        {
        }

        /// <summary>A vestiges battle that shows its battlers.</summary>
        class Probe : VestigesBattle
        {
            /// <summary>
            /// The two out results of the base constructor are discarded, no items are carried, and
            /// the team length is passed as the count.
            /// </summary>
            public Probe(_POINTDATA_ point, bool boss, M2C_DB_ADVENTURER_DATA[] team, M2C_CreateBattle protocol)
                : base(point, boss, false, true, team, new DB_ITEM_DATA[0], team.Length, out _, out _, null, protocol)
            {
            }

            /// <summary>
            /// Indexed by the same numbers the action results carry as owner, so a result's owner
            /// can be looked up directly.
            /// </summary>
            public _ATTRIBDATA_ Attr(int index) { return m_Battlers[index].m_CalcAttr; }

            /// <summary>
            /// Exposes the protected type coefficient; the damage check adds it to 10.
            /// </summary>
            public int Coeff(int attacker, int defender) { return GetAtkTypeCoeff(m_Battlers[attacker], m_Battlers[defender]); }
        }

        static M2C_DB_ADVENTURER_DATA Adventurer(long id, uint kind, params uint[] skills)
        {
            M2C_DB_ADVENTURER_DATA adventurer = new M2C_DB_ADVENTURER_DATA();
            adventurer.lUniqueID = id;
            adventurer.uAdventurerID = kind;
            adventurer.cLevel = 1;
            adventurer.cRank = 1;
            // At most as many skills as uSkills has slots are copied; extra ones are ignored and
            // unfilled slots keep their default.
            for (int i = 0; i < skills.Length && i < adventurer.uSkills.Length; i++)
                adventurer.uSkills[i] = skills[i];
            return adventurer;
        }

        static M2C_CreateBattle Protocol(int seed, byte cActivityType = 0)
        {
            M2C_CreateBattle protocol = new M2C_CreateBattle();
            protocol.seed = seed;
            protocol.ActivityData = new DB_ACTIVITY_DATA();
            protocol.ActivityData.cType = cActivityType;
            // The activity parameters are the same for every battle; only the seed and cType vary
            // between tests.
            protocol.ActivityData.nParam = new int[] { 401, 4001, 2 };
            return protocol;
        }

        /// <summary>Runs presses of start until a side has won; every result as text, then the winner.</summary>
        static List<string> Play(BattleAI battle, int presses = 40)
        {
            List<string> log = new List<string>();
            // A winner of 0 means the fight is still going; if the presses run out first, the log
            // ends "winner 0".
            for (int i = 0; i < presses && battle.GetWinnder() == 0; i++)
            {
                battle.StartMain(Block);
                // After each step that ExecuteMain runs, m_ActionResules holds that step's
                // results; the last test parses this log format.
                while (battle.ExecuteMain())
                {
                    foreach (BattleAI.ActionResult result in battle.m_ActionResules)
                        log.Add(result.GetType().Name + " " + result.owner + " " + result);
                }
            }
            log.Add("winner " + battle.GetWinnder());
            return log;
        }

        [Fact]
        public void SeededBattleReplaysToTheSameOutcome()
        {
            _POINTDATA_ point = _GAMEDATA_<uint, _POINTDATA_>.GetData(1);
            M2C_DB_ADVENTURER_DATA[] team = { Adventurer(1, 1001), Adventurer(2, 1002), Adventurer(3, 1003) };

            List<string> first = Play(new Probe(point, true, team, Protocol(777)));
            List<string> again = Play(new Probe(point, true, team, Protocol(777)));
            List<string> other = Play(new Probe(point, true, team, Protocol(778)));

            // The battle must finish within 40 presses, the same seed must yield an identical log,
            // and a different seed a different one.
            Assert.NotEqual("winner 0", first[first.Count - 1]);
            Assert.Equal(first, again);
            Assert.NotEqual(first, other);
        }

        [Fact]
        public void AnEventOfTypeOneFightsAChaosBattle()
        {
            _POINTDATA_ point = _GAMEDATA_<uint, _POINTDATA_>.GetData(4001);
            M2C_DB_ADVENTURER_DATA[] team = { Adventurer(1, 1001) };

            // The factory picks the battle kind from the protocol's activity type; the drawn
            // monsters come back through the out array.
            BattleAI battle = BattleAI.CreateBattle(point, false, false, true, team, new DB_ITEM_DATA[0], 1, out _MONSTERDATA_[] monsters, out _, null, Protocol(5, 1));

            Assert.IsType<ChaosBattle>(battle);
            // The rift draws only monsters of its reference monster's type (2, a bat).
            Assert.All(monsters, m => Assert.Equal(_GAMEDATA_<uint, _MONSTERDATA_>.GetData(2).cType, m.cType));
        }

        [Fact]
        public void DamageAndHealingFollowTheMagicTable()
        {
            _POINTDATA_ point = _GAMEDATA_<uint, _POINTDATA_>.GetData(1);
            // Slot 0 strikes (magic 1), slot 2 mends the team (magic 103).
            M2C_DB_ADVENTURER_DATA[] team = { Adventurer(1, 1001, 1, 1, 1), Adventurer(2, 1003, 103, 103, 103) };
            Probe battle = new Probe(point, false, team, Protocol(4242));
            _MAGICDATA_ strike = _GAMEDATA_<uint, _MAGICDATA_>.GetData(1);
            _MAGICDATA_ mend = _GAMEDATA_<uint, _MAGICDATA_>.GetData(103);
            int damages = 0, heals = 0;

            for (int press = 0; press < 10 && battle.GetWinnder() == 0; press++)
            {
                battle.StartMain(Block);
                while (battle.ExecuteMain())
                {
                    BattleAI.AttackResult attack = null;
                    // Each HP result is matched to the latest attack result in the same step, and
                    // only HP changes on that attack's defenders are checked.
                    foreach (BattleAI.ActionResult result in battle.m_ActionResules)
                    {
                        if (result is BattleAI.AttackResult)
                            attack = (BattleAI.AttackResult)result;
                        BattleAI.HPResult hp = result as BattleAI.HPResult;
                        if (hp == null || attack == null || !attack.defenders.Contains(hp.owner))
                            continue;
                        _ATTRIBDATA_ a = battle.Attr(attack.owner), d = battle.Attr(hp.owner);
                        // A critical hit doubles the expected amount.
                        int factor = hp.critical ? 2 : 1;
                        if (attack.magicdata == strike && attack.owner == 0)
                        {
                            // ATK × (100 − DEF) × (10 + type) × param × (95…104) / 10^7, at least ATK / 10.
                            long bas = (long)a.nATK * (100 - d.nDEF) * (10 + battle.Coeff(attack.owner, hp.owner)) * strike.nParam[0] * factor;
                            // For that bas the range is 38 to 41, since 4,000,000·95/10^7 = 38 and
                            // 4,000,000·104/10^7 = 41 after integer division; both bounds are
                            // above the floor of 50/10 = 5.
                            long low = System.Math.Max(bas * 95 / 10000000L, a.nATK / 10), high = System.Math.Max(bas * 104 / 10000000L, a.nATK / 10);
                            // Damage arrives as a negative delta, so it is negated before the
                            // range check.
                            Assert.InRange(-hp.delta, low, high);
                            damages++;
                        }
                        else if (attack.magicdata == mend)
                        {
                            // param + the healer's and the target's recovery.
                            Assert.Equal((mend.nParam[0] + a.nResume + d.nResume) * factor, hp.delta);
                            heals++;
                        }
                    }
                }
            }

            // Without this check the test would also pass if neither branch ever ran.
            Assert.True(damages > 0 && heals > 0, damages + " hits, " + heals + " heals");
        }

        [Fact]
        public void ADeadAdventurerActsNoMore()
        {
            // One level-1 adventurer against the boss wave falls before the end.
            _POINTDATA_ point = _GAMEDATA_<uint, _POINTDATA_>.GetData(3);
            M2C_DB_ADVENTURER_DATA[] team = { Adventurer(1, 1005), Adventurer(2, 1002) };
            HashSet<int> dead = new HashSet<int>();
            int deaths = 0;

            foreach (string line in Play(new Probe(point, true, team, Protocol(99))))
            {
                string[] words = line.Split(' ');
                // words[1] is the owner; a reborn battler leaves the dead set, so only attacks
                // made while dead fail.
                if (words[0] == "DeadResult") { dead.Add(int.Parse(words[1])); deaths++; }
                else if (words[0] == "RebornResult") dead.Remove(int.Parse(words[1]));
                else if (words[0] == "AttackResult") Assert.DoesNotContain(int.Parse(words[1]), dead);
            }

            // At least one death must happen, or the check above tested nothing.
            Assert.True(deaths > 0);
        }
    }
}
