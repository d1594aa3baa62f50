/*
 * Models battle occurrences as objects whose Execute method takes the BattleManager and applies
 * their effect: damage or healing with log messages and death feedback, misses, skill use with
 * monster animation, spawning an action prefab, and plain log messages. Targeted events hold a
 * list of creatures, and the single-target constructor wraps one creature in a new list. Results
 * reach the player mainly through MessageLog.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class BattleEvent
{
    public Creature Owner;

    protected BattleEvent(Creature owner, bool usesTurn)
    {
        Owner = owner;
    }

    public abstract void Execute(BattleManager manager);
}

public abstract class BattleEventTargeted : BattleEvent
{
    /// <summary>
    /// Every entry is processed in list order by the Execute methods of the subclasses.
    /// </summary>
    public List<Creature> Targets;

    protected BattleEventTargeted(Creature owner, Creature target) : this(owner, new List<Creature> { target })
    {
    }

    protected BattleEventTargeted(Creature owner, List<Creature> targets) : base(owner, true)
    {
        Targets = targets;
    }
}

public class BattleEventDamage : BattleEventTargeted
{
	public int Damage;
	public DamageTypes DamageType;

	/// <summary>
	/// A negative damage value is treated as healing by Execute.
	/// </summary>
	public BattleEventDamage(Creature owner, Creature target, int damage, DamageTypes damageType) : base(owner, target)
	{
		Damage = damage;
		DamageType = damageType;
	}

	override public void Execute(BattleManager manager)
	{
		foreach(Creature target in Targets)
		{
			// The value returned by Creature.Damage decides the message: a negative result is HP
			// gained and a positive one is HP lost.
			int actualDamage = target.Damage(Damage, DamageType);
			// Cases, in order: requested healing that took effect; any other negative result is
			// reported as absorption; positive damage; zero damage, reported only when damage was
			// requested. A negative request with a zero result logs nothing.
			if(Damage < 0 && actualDamage < 0)
			{
				if(target is Character)
				{
					TutorialManager.SetState("CharacterHealed", true);
				}
				MessageLog.AddMessage(string.Format("{0} heals {1} HP", target.Name, -actualDamage));
			}
			else if(actualDamage < 0)
			{
				MessageLog.AddMessage(string.Format("{0} absorbs {1} HP", target.Name, -actualDamage));
			}
			else if(actualDamage > 0)
			{
				// A null Owner means the damage has no named source, so the passive wording is
				// used.
				if(Owner == null)
				{
					MessageLog.AddMessage(string.Format("{0} takes {1} damage", target.Name, actualDamage));
				}
				else
				{
					MessageLog.AddMessage(string.Format("{0} does {1} damage to {2}", Owner.Name, actualDamage, target.Name));
				}
			}
			else if(Damage > 0)
			{
				if(Owner == null)
				{
					MessageLog.AddMessage(string.Format("{0} takes no damage", target.Name));
				}
				else
				{
					MessageLog.AddMessage(string.Format("{0} does no damage to {1}", Owner.Name, target.Name));
				}
			}
			// Checked after each hit, so a target brought out of Alive by this event gets its
			// defeat message right after its damage line.
			if(target.Status != CreatureStatus.Alive)
			{
				if(target is Monster)
				{
					MessageLog.AddMessage(string.Format("{0} was defeated!", target.Name), Color.yellow);
				}
				else
				{
					MessageLog.AddMessage(string.Format("{0} was killed!", target.Name), Color.red);
					// Only non-monster deaths shake the camera, and only if the main camera
					// carries a CameraShake.
					CameraShake shake = Camera.main.GetComponent<CameraShake>();
					if(null != shake)
					{
						shake.ShakeCamera(0.5f);
					}
				}
			}
		}
	}
}

public class BattleEventMiss : BattleEventTargeted
{
	public BattleEventMiss(Creature owner, Creature target) : base(owner, target)
	{
	}

	public override void Execute(BattleManager manager)
	{
		foreach(Creature target in Targets)
		{
			MessageLog.AddMessage(string.Format("{0} misses {1}", Owner.Name, target.Name));
		}
	}
}

public class BattleEventSkill : BattleEventTargeted
{
	private Skill m_skill;
	private int m_level;

	public BattleEventSkill(Creature who, List<Creature> targets, Skill skill) : base(who, targets)
	{
		m_skill = skill;
		// The level is captured when the event is created, not when it runs.
		m_level = who.TotalLevel;
	}

	public BattleEventSkill(Creature who, int level, List<Creature> targets, Skill skill) : base(who, targets)
	{
		m_skill = skill;
		m_level = level;
	}

	public Skill Skill { get { return m_skill; } }

	public override void Execute(BattleManager manager)
	{
		if(Owner != null && null != Owner.Object)
		{
			GridTransform playerTransform = Dungeon.Instance.GetActivePlayer().GetComponent<GridTransform>();
			// Adds two of four steps to the player's facing, so 0 becomes 2 and 3 becomes 1; the
			// owner's block is turned to that direction at once.
			GridDirection dir = (GridDirection)(((int)playerTransform.Direction + 2) % 4);
			Owner.Object.transform.parent.GetComponent<BlockMoveController>().ForceDirectionImmediate(dir);

			SpriteAnimator animator = Owner.Object.GetComponent<SpriteAnimator>();
			if(null != animator)
			{
				animator.PlayAnimation("attack", false);
			}

			MonsterController controller = Owner.Object.GetComponent<MonsterController>();
			// Only the Jump and Flash responses trigger extra animation; other values fall
			// through.
			switch(m_skill.Response)
			{
				case SkillResponse.Jump:
					controller.Jump();
				break;
				case SkillResponse.Flash:
					controller.Flash(0.4f, 0.2f);
				break;
			}
		}

		// Runs whether or not the owner has an on-screen object, so the animation steps above are
		// optional.
		m_skill.Execute(manager, m_level, Owner, Targets);
	}
}

public class BattleEventAction : BattleEvent
{
	private Transform m_action;

	public BattleEventAction(Creature who, Transform action) : base(who, false)
	{
		m_action = action;
	}

	override public void Execute(BattleManager manager)
	{
		// Each run spawns a fresh copy of the stored transform and gives its GameObject to the
		// manager.
		Transform action = Object.Instantiate(m_action) as Transform;
		manager.AddAction(action.gameObject);
	}
}

public class BattleEventMessage : BattleEvent
{
	private string Message;
	private Color MessageColor;

	public BattleEventMessage(Creature who, string message, Color color) : base(who, false)
	{
		Message = message;
		MessageColor = color;
	}

	override public void Execute(BattleManager manager)
	{
		MessageLog.AddMessage(Message, MessageColor);
	}
}
