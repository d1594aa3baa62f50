/*
 * Drives the battle system by queueing events on the BattleManager attached to the
 * AdventureManager object, advancing frames through Host, and then checking MessageLog lines,
 * creature stats and scene objects. Other tests call skill and monster-behaviour methods directly,
 * without a battle. The helpers build a hero of a named class with that class's skills, in a fresh
 * one-member party. They also look up skills by name and level, and make bare monsters with only
 * HP and MaxHP set. Every test that touches BattleManager or the scene calls StartGame first, so
 * those objects exist.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests : GameTest
{
    /// <summary>
    /// Builds a hero at 20 of 30 HP by default, which leaves room for heals to show. List.Find
    /// yields null for an unknown class name, so c.ClassSkills would then throw.
    /// </summary>
    internal static Character Hero(string name, int hp = 20)
    {
        CharacterClass c = ClassManager.Instance.Classes.Find(k => k.Name == name);
        var hero = new Character { Name = name, Class = c, Party = new Party(), Skills = c.ClassSkills.ConvertAll(s => s.Skill) };
        hero.Stats = new CreatureState { HP = hp, MaxHP = 30, MP = 20, MaxMP = 30 };
        hero.BaseStats = new CreatureState { MaxHP = 30, MaxMP = 30 };
        // The hero joins its own party, so party-wide checks such as Raise Dead's see it.
        hero.Party.Members.Add(hero);
        return hero;
    }

    internal static Skill Find(string name, int level = 0) => ClassManager.Instance.FindSkill(name, level);

    /// <summary>
    /// MaxHP is always 50, while hp may be zero or negative to make monsters that are already down.
    /// </summary>
    static Monster Foe(string name, int hp) => new Monster { Name = name, Stats = new CreatureState { HP = hp, MaxHP = 50 } };

    /// <summary>
    /// Looked up on every call, so it needs a scene loaded by StartGame.
    /// </summary>
    static BattleManager Battle() => GameObject.Find("AdventureManager").GetComponent<BattleManager>();

    [Fact]
    public void BattleEventsRunInOrderAndLog()
    {
        StartGame();
        Character hero = Hero("Fighter");
        Monster orc = Foe("Orc", 10);
        BattleManager battle = Battle();
        // The expected log shows that events run in queue order: the orc starts at 10 HP and takes
        // 4, so the sourceless 9 fire damage is logged as the remaining 6, followed by its defeat.
        battle.AddEvent(new BattleEventDamage(hero, orc, 4, DamageTypes.Neutral));
        battle.AddEvent(new BattleEventDamage(null, orc, 9, DamageTypes.Fire));
        // Negative damage heals: the hero goes from 20 to 25 HP, which is why the final 99 fire
        // damage logs as 25 taken and then a kill.
        battle.AddEvent(new BattleEventDamage(orc, hero, -5, DamageTypes.Light));
        // Monsters at -5 and 0 HP show the logged wording for those cases, "absorbs 5 HP" and "no
        // damage", each followed by a defeat line.
        battle.AddEvent(new BattleEventDamage(hero, Foe("Ghost", -5), 2, DamageTypes.Neutral));
        battle.AddEvent(new BattleEventDamage(hero, Foe("Bones", 0), 3, DamageTypes.Neutral));
        battle.AddEvent(new BattleEventMiss(orc, hero));
        battle.AddEvent(new BattleEventDamage(null, hero, 99, DamageTypes.Fire));
        // The action event spawns a Bolt clone, and the queue stays on it: "Done" is only logged
        // after that clone is destroyed and another frame runs.
        battle.AddEvent(new BattleEventAction(orc, Host.Prefab("Bolt").transform));
        battle.AddEvent(new BattleEventMessage(null, "Done", Color.red));
        Host.Frame();
        Host.Frame();
        Assert.Equal(new[] { "Fighter does 4 damage to Orc", "Orc takes 6 damage", "Orc was defeated!", "Fighter heals 5 HP",
            "Ghost absorbs 5 HP", "Ghost was defeated!", "Fighter does no damage to Bones", "Bones was defeated!",
            "Orc misses Fighter", "Fighter takes 25 damage", "Fighter was killed!" }, MessageLog.Messages);
        // A nonzero camera x shows the camera was moved during the damage events.
        Assert.NotEqual(0, Camera.main.transform.localPosition.x);
        Object.Destroy(GameObject.Find("Bolt(Clone)"));
        Host.Frame();
        Assert.Equal("Done", MessageLog.Messages.Last());
    }

    [Fact]
    public void SkillEventTurnsOwnerAnimatesAndRunsSkill()
    {
        StartGame();
        // The player stands under Dungeon.Players facing East, and the orc's holder is expected to
        // end up facing West.
        var player = new GameObject("Player");
        player.transform.parent = Dungeon.Instance.Players;
        player.AddComponent<PlayerHud>();
        player.AddComponent<GridTransform>().Direction = GridDirection.East;
        var holder = new GameObject("Holder");
        GridTransform facing = holder.AddComponent<GridTransform>();
        holder.AddComponent<BlockMoveController>();
        Monster orc = Foe("Orc", 10);
        // The body is a child of the holder, and the turn is asserted on the holder's
        // GridTransform, not on the body.
        orc.Object = new GameObject("Body");
        orc.Object.transform.parent = holder.transform;
        SpriteAnimator animator = orc.Object.AddComponent<SpriteAnimator>();
        MonsterController controller = orc.Object.AddComponent<MonsterController>();
        Skill fireball = Find("Fireball");
        // With the Jump response the expected result is exactly one jump on the MonsterController.
        fireball.Response = SkillResponse.Jump;
        Battle().AddEvent(new BattleEventSkill(orc, new List<Creature> { Hero("Fighter") }, fireball));
        Host.Frame();
        Assert.Equal(GridDirection.West, facing.Direction);
        Assert.Equal("attack", animator.CurrentAnimation);
        Assert.Equal(1, controller.Jumps);
        Assert.Matches("^Orc does \\d+ damage to Fighter$", MessageLog.Messages.Single());
    }

    [Fact]
    public void DirectDamageQueuedOrAtOnce()
    {
        StartGame();
        // The flag is cleared first, so the assert after the heals shows that healing set it.
        TutorialManager.SetState("CharacterHealed", false);
        Character mage = Hero("Mage", 2);
        Monster orc = Foe("Orc", 50);
        var targets = new List<Creature> { orc };
        var fireball = (DirectDamageSkill)Find("Fireball");
        fireball.Action = Host.Prefab("Bolt").transform;
        // The skill runs queued with a Bolt action; after two frames the orc still has no effects.
        Battle().AddEvent(new BattleEventSkill(mage, targets, fireball));
        Host.Frame();
        Battle().AddEvent(new BattleEventMessage(null, "Next", Color.white));
        Host.Frame();
        Assert.Empty(orc.Effects);
        // Calling Execute directly, with a null first argument, acts at once; the single
        // BattleEffectAttacked found afterwards comes from this call.
        fireball.Execute(null, 1, mage, targets);
        Skill heal = Find("Heal");
        heal.Execute(null, 1, Hero("Cleric"), new List<Creature> { mage });
        // A heal with a caster logs "Cleric heals Mage", while one with no caster logs "Mage
        // healed".
        heal.Execute(null, 1, null, new List<Creature> { mage });
        Assert.Matches("^Mage does \\d+ damage to Orc\\|Mage does \\d+ damage to Orc\\|Cleric heals Mage for \\d+ HP\\|Mage healed for \\d+ HP$",
            string.Join("|", MessageLog.Messages));
        Assert.True(TutorialManager.Instance.CheckState("CharacterHealed"));
        var attacked = Assert.IsType<BattleEffectAttacked>(Assert.Single(orc.Effects));
        Assert.True(attacked.Hit && attacked.Attacker == mage);
        // The mage started with 20 MP and cast Fireball twice at 4 MP each: 20 - 4 - 4 = 12.
        Assert.Equal(12, mage.Stats.MP);
        // Each Fireball cast, the queued one and the direct one, left a Bolt clone in the scene.
        Assert.Equal(2, Object.FindSceneObjectsOfType(typeof(GameObject)).Count(g => g.name == "Bolt(Clone)"));
    }

    [Theory]
    [InlineData("Fireball", 0, 1, 0, "", SkillTargetingMode.Enemy, "Burns one enemy.\nMP cost: 4\n\n9 - 15 Damage")]
    [InlineData("Fireball", 0, 5, 50, "Spell Focus", SkillTargetingMode.Enemy | SkillTargetingMode.All, "Burns one enemy.\nMP cost: 4\n\n36 - 56 Damage to all")]
    [InlineData("Fireball", 0, 1, 0, "Magic Affinity", SkillTargetingMode.Enemy, "Burns one enemy.\nMP cost: 1\n\n9 - 15 Damage")]
    [InlineData("Heal", 0, 1, 0, "Healing Prayer", SkillTargetingMode.Friend, "Heals one friend.\nMP cost: 3\n\nHeals 12 - 17 HP")]
    public void DirectDamageCostRangeAndDescription(string name, int skillLevel, int level, int intelligence, string passive, SkillTargetingMode targeting, string expected)
    {
        StartGame();
        Character mage = Hero("Mage");
        mage.Level = level;
        mage.Attributes.SetAttribute(Attribute.Intelligence, intelligence);
        // A passive with the given name and MpCost -4 is added. The empty name matches no passive,
        // while Spell Focus and Magic Affinity change the description.
        mage.Skills.Add(new PassiveSkill { Name = passive, MpCost = -4 });
        Skill skill = Find(name, skillLevel);
        // Adding All to the targeting appends "to all" to the damage line, as in the second row.
        skill.Targeting = targeting;
        Assert.Equal(expected, skill.GetFullDescription(mage));
    }

    [Fact]
    public void RaiseDeadBringsTheFallenBackIntoBattle()
    {
        StartGame();
        Character cleric = Hero("Cleric"), fighter = Hero("Fighter", 0);
        Skill raise = Find("Raise Dead");
        // Raise Dead can target only a creature at 0 HP: the fallen fighter but not the living
        // cleric.
        Assert.True(raise.CanTarget(fighter));
        Assert.False(raise.CanTarget(cleric));
        Battle().AddEvent(new BattleEventSkill(cleric, new List<Creature> { fighter }, raise));
        Host.Frame();
        // The fighter comes back at 7 HP and rejoins the battle's players, and the cleric's MP
        // drops from 20 to 10.
        Assert.Equal(7, fighter.Stats.HP);
        Assert.Equal("Fighter returns from the dead", MessageLog.Messages.Single());
        Assert.Contains(fighter, Battle().Players);
        Assert.Equal(10, cleric.Stats.MP);
    }

    [Fact]
    public void RaiseDeadUsableOnlyWithAFallenMember()
    {
        StartGame();
        Character cleric = Hero("Cleric"), fighter = Hero("Fighter", 0);
        Skill raise = Find("Raise Dead");
        var alive = new WorldParty { Party = cleric.Party };
        var fallen = new WorldParty { Party = fighter.Party };
        var world = GameObject.Find("WorldUI").GetComponent<WorldUI>();
        Game.World.Parties.AddRange(new[] { alive, fallen });
        // The cleric's own party has no fallen member, and with a null caster and no selected
        // party the skill is unusable.
        Assert.False(raise.CanExecute(cleric));
        Assert.False(raise.CanExecute(null));
        world.SelectedParty = fallen;
        // With a null caster, selecting the party that holds the fallen fighter makes the skill
        // usable.
        Assert.True(raise.CanExecute(null));
        // The two LoadDungeon calls differ in party order and index, and only the second one makes
        // the skill usable with a null caster.
        world.LoadDungeon(new List<WorldParty> { alive, fallen }, 0, new DungeonWorldObject());
        Assert.False(raise.CanExecute(null));
        world.LoadDungeon(new List<WorldParty> { fallen, alive }, 1, new DungeonWorldObject());
        Assert.True(raise.CanExecute(null));
        // Once the fallen fighter is in the cleric's party, the cleric itself can cast it.
        cleric.Party.Members.Add(fighter);
        Assert.True(raise.CanExecute(cleric));
    }

    [Fact]
    public void MonsterBehaviourChecksEveryConditionAndDoubleBuff()
    {
        // No StartGame here: only the behaviour logic and Host.Log are used.
        Monster self = Foe("Self", 50), enemy = Foe("Enemy", 50);
        var allies = new List<Creature> { self };
        var enemies = new List<Creature> { enemy };
        var buff = new BuffSkill { Targeting = SkillTargetingMode.Self };
        var behaviour = new MonsterBehaviour { Skill = buff, Conditions = new List<BehaviourCondition>() };
        // The enemy condition needs an HP share at or below 0.5: at 50/50 the check fails, and
        // after HP drops to 20 (0.4) it passes.
        behaviour.Conditions.Add(new BehaviourCondition { Group = ConditionGroup.Enemies, HpShare = 0.5f });
        behaviour.Conditions.Add(new BehaviourCondition { Group = ConditionGroup.Self });
        Assert.False(behaviour.ConditionsSatisfied(self, allies, enemies));
        enemy.Stats.HP = 20;
        Assert.True(behaviour.ConditionsSatisfied(self, allies, enemies));
        buff.Execute(null, 1, self, allies);
        // Once the self-targeted buff has run on self, the behaviour is rejected as a double buff
        // even though the conditions still hold.
        Assert.False(behaviour.ConditionsSatisfied(self, allies, enemies));
        string yes = "Condition BehaviourCondition Satisfied";
        // Expected log: one Not Satisfied from the first check, the satisfied lines from the later
        // checks, and finally the Double Buff line.
        Assert.Equal(new[] { "Condition BehaviourCondition Not Satisfied", yes, yes, yes, yes, yes, "Condition Invalid : Double Buff" }, Host.Log);
    }

    [Theory]
    [InlineData(SkillTargetingMode.Self, "S")]
    [InlineData(SkillTargetingMode.All, "S,A,E,F")]
    [InlineData(SkillTargetingMode.Enemy, "E")]
    [InlineData(SkillTargetingMode.Friend, "S|A|")]
    [InlineData(SkillTargetingMode.Friend | SkillTargetingMode.All, "S,A")]
    [InlineData(SkillTargetingMode.Enemy | SkillTargetingMode.All, "E,F")]
    [InlineData(SkillTargetingMode.Enemy | SkillTargetingMode.Self, "E|F|")]
    public void MonsterBehaviourTargetsByMode(SkillTargetingMode mode, string expected)
    {
        Monster self = Foe("S", 9);
        // "a" and "e" are at 0 HP and never appear in any expected target list, so fallen
        // creatures are skipped.
        var allies = new List<Creature> { self, Foe("A", 9), Foe("a", 0) };
        var enemies = new List<Creature> { Foe("e", 0), Foe("E", 9), Foe("F", 9) };
        var behaviour = new MonsterBehaviour { Skill = new Skill { Targeting = mode } };
        // The expected string lists the accepted answers, split on '|'. The trailing empty entry
        // in "S|A|" and "E|F|" also accepts no target, and All returns every living creature the
        // mode allows, in list order.
        Assert.Contains(string.Join(",", behaviour.SelectTarget(self, allies, enemies).Select(c => c.Name)), expected.Split('|'));
    }
}
