/*
 * Battle menu that lists the inventory's usable items whose skill type matches a flag filter, with
 * each item's selectability decided by its skill.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class BattleItemUI : BattleMenuUI<Item>
{
	public SkillType ItemFilter = SkillType.Combat;

	protected void Start()
	{
		base.Start();
		m_items = new List<Item>();
		// Keeps only UsableItems whose skill type shares at least one flag bit with ItemFilter;
		// other items never appear.
		var filteredItems = from i in Game.Inventory where i is UsableItem && 0 != ((i as UsableItem).Skill.Type & ItemFilter) select i;
		m_items = filteredItems.ToList();
	}

	protected override bool CanSelect (Item item)
	{
		var usable = item as UsableItem;
		if(null != usable)
		{
			// Passes null to CanExecute, so the check does not depend on a chosen target.
			return usable.Skill.CanExecute(null);
		}
		return true;
	}

	protected override void OnColumnSelected(HeaderColumn column)
	{
	}

	protected override string FormatColumn(HeaderColumn column, Item item)
	{
		return column.Format(item);
	}

	protected override TextureAtlasEntry GetIcon(HeaderColumn column, Item item)
	{
		return column.Icon(item);
	}
}
