/*
 * Keeps the list of customization items and picks from it. AssignItem saves the choice and
 * rebuilds the rocket with it. The gacha list draws without replacement until
 * ReInitializeGachaList fills it again.
 */
using System.Collections.Generic;
using UnityEngine;

public class RocketCustomization : SingletonBehaviour<RocketCustomization>
{
	public CustomizationItem[] Items;

	private List<CustomizationItem> m_itemsInGacha = new List<CustomizationItem>();
	

	public void AssignItem (CustomizationItem item)
	{
		SaveData.SaveLastUsedCustomizationItem(item);
		Rocket.Instance.InitializeEngines(item);
	}

	/// <summary>
	/// Picks uniformly among items the save data does not own, so at least one item must still be
	/// locked.
	/// </summary>
	public CustomizationItem GetRandomLockedItem()
	{
		List<CustomizationItem> lockedItems = new List<CustomizationItem>();
		for (int i = 0; i < Items.Length; i++)
		{
			var item = Items[i];
			if (SaveData.OwnsCustomizationItem(item) == false)
			{
				lockedItems.Add(item);
			}
		}

		int index = Random.Range(0, lockedItems.Count);

		return lockedItems[index];
	}

	public CustomizationItem GetRandomItem()
	{
		int index = Random.Range(0, Items.Length);

		return Items[index];
	}

	public void ReInitializeGachaList()
	{
		// Undrawn items from the last reel are dropped first, so each item is in the list once.
		m_itemsInGacha.Clear();
		for (int i = 0; i < Items.Length; i++)
		{
			m_itemsInGacha.Add( Items[i] );
		}
	}

	public CustomizationItem GetItemForGacha()
	{
		int index = Random.Range(0, m_itemsInGacha.Count);
		CustomizationItem item = m_itemsInGacha[index];
		// Removing the drawn item means that no item comes up twice before the list is refilled.
		m_itemsInGacha.Remove(m_itemsInGacha[index]);

		return item;
	}
}
