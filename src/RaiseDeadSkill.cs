/*
 * Revives dead members of a party, restoring a set percentage of their base maximum HP. With no
 * executor, CanExecute chooses the party itself: the last enabled player HUD in Adventure mode, or
 * the selected party in World mode. It allows the skill only if an active member is not alive.
 */
using System.Linq;
using UnityEngine;

public class RaiseDeadSkill : Skill
{
	public int PercentHealed;


	public override bool CanExecute(Creature executor)
	{
		if (executor == null)
		{
			//Find best choice
			Party choice = null;
			if (Game.CurrentMode == GameMode.Adventure)
			{
				foreach (Transform pt in Dungeon.Instance.Players)
				{
					var hud = pt.GetComponent<PlayerHud>();
					if (hud.enabled)
					{
						choice = hud.Party;
					}
				}
			}
			else if (Game.CurrentMode == GameMode.World)
			{
				var ui = GameObject.Find("WorldUI").GetComponent<WorldUI>();
				if (ui.SelectedParty != null)
				{
					choice = ui.SelectedParty.Party;
				}
			}
			if (choice != null)
			{
				return choice.ActiveMembers.Any(c => c.Status != CreatureStatus.Alive);
			}
			return false;
		}
		return base.CanExecute(executor) && executor.Party.ActiveMembers.Any(c => c.Status != CreatureStatus.Alive);
	}

	public override bool CanTarget(Creature target)
	{
		return target.Status == CreatureStatus.Dead;
	}

	public override void Execute(BattleManager manager, int skillLevel, Creature executor, System.Collections.Generic.List<Creature> targets)
	{
		base.Execute(manager, skillLevel, executor, targets);
		TutorialManager.SetState("CharacterRaised", true);
		foreach (var target in targets)
		{
			// Integer math: 25 percent of MaxHP 90 gives 2250 / 100 = 22.
			target.Stats.HP = this.PercentHealed * target.BaseStats.MaxHP / 100;
			MessageLog.AddMessage(target.Name + " returns from the dead");
			if (null != manager)
			{
				// Returns the revived creature to the battle, passing whether it is a Character.
				manager.AddCreatureToBattle(target, target is Character);
			}
		}
	}
}
