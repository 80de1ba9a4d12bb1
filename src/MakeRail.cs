/*
 * Drives one production rail. It restores saved items from ES2 storage, then runs a coroutine loop
 * that refreshes the rail's labels, gauges and siren. When the rail is free, the loop spends the
 * player's ingredient stock to drop a new item at slot 0. Moving items live in ingredientList and
 * finished ones in ingredientEndList, both inherited from Rail. ReduceTimer counts currentTime up,
 * and once the count passes the factory time for timeLv it restarts and starts MoveRail. The siren
 * signals a blocked rail: a full end pile, an unfinished item at slot 6, or too little ingredient
 * stock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using DG.Tweening;
using UnityEngine;

public class MakeRail : Rail
{
	/// <summary>
	/// Builds the DOTween ids that SirenOff uses to kill the siren tweens and starts the arrow
	/// tween. The new-factory button shows only on the last entry in factoryDataList, and only
	/// while the cost table still has an entry for that index. Saved state is loaded later, inside
	/// InitCoroutine.
	/// </summary>
	public void Init()
	{
		sirenFadeIdStr.Append("sirenFadeTween_");
		sirenFadeIdStr.Append(factoryType);
		sirenFadeIdStr.Append("_");
		sirenFadeIdStr.Append(factory.data.index);
		sirenScaleIdStr.Append("sirenScaleTween_");
		sirenScaleIdStr.Append(factoryType);
		sirenScaleIdStr.Append("_");
		sirenScaleIdStr.Append(factory.data.index);
		factoryType = Enums.FACTORY_TYPE.MAKE;
		ArrowMoveTween();
		// For example, with three entries in factoryDataList only index 2 reaches the cost check;
		// indexes 0 and 1 hide the button.
		if (factory.data.index < DataManager.Instance.factoryDataList.Count - 1)
		{
			makeFactoryBtn.SetActive(false);
		}
		else if (factory.data.index < StatManagerScript.statDB.newFactoryCostArrayLength)
		{
			newFacotyReducingCoin = StatManagerScript.statDB.GetNewFactoryCost(factory.data.index);
			makeFactoryBtn.SetActive(true);
			// The n0 format adds group separators and drops decimals, so 12500 shows as "12,500"
			// in an English culture.
			makeFactoryCostLbl.text = string.Format("{0:n0}", newFacotyReducingCoin);
		}
		else
		{
			makeFactoryBtn.SetActive(false);
		}
		StartCoroutine(InitCoroutine());
	}

	/// <summary>
	/// Rebuilds both lists from per-factory ES2 keys. Each loaded object only carries data: its
	/// data is handed to a pooled Ingredient, and then the loaded GameObject is destroyed.
	/// </summary>
	public void LoadSavedIngredient()
	{
		if (ES2.Exists("MakeRail_IngredientList_" + factory.data.index))
		{
			List<Ingredient> list = ES2.LoadList<Ingredient>("MakeRail_IngredientList_" + factory.data.index);
			for (int i = 0; i < list.Count; i++)
			{
				// Moving items are renumbered by their order in the saved list, so saved entry i
				// sits at slot i.
				Ingredient ingredient = MakeSavedIngredient(list[i].data, i);
				ingredient.data.index = i;
				Destroy(list[i].gameObject);
			}
		}
		if (ES2.Exists("MakeRail_IngredientEndList_" + factory.data.index))
		{
			List<Ingredient> list = ES2.LoadList<Ingredient>("MakeRail_IngredientEndList_" + factory.data.index);
			for (int j = 0; j < list.Count; j++)
			{
				MakeSavedIngredientEnd(list[j].data);
				Destroy(list[j].gameObject);
			}
			// All end items spawn at the same x position, so the stack layout must be reapplied to
			// spread them vertically.
			IngredientEndListStack();
		}
		// A saved count at or past the factory time restarts from zero, so the label shows the
		// full time instead of zero or a negative number.
		if (currentTime >= StatManagerScript.statDB.GetFactoryTime(timeLv))
		{
			currentTime = 0;
		}
		timerLbl.text = (StatManagerScript.statDB.GetFactoryTime(timeLv) - currentTime).ToString();
		timerGuageSprite.fillAmount = (float)currentTime / StatManagerScript.statDB.GetFactoryTime(timeLv);
		LoadAlbaRailUI();
	}

	/// <summary>
	/// Places a pooled item at x = ingredientMoveDisInterval * orderIdx under the spawn point and
	/// appends it to ingredientList. For example, orderIdx 3 with an interval of 40 puts it at x
	/// 120.
	/// </summary>
	public Ingredient MakeSavedIngredient(IngredientData data, int orderIdx)
	{
		Ingredient pooledObjectIngredient = factory.gameManager.GetPooledObjectIngredient();
		pooledObjectIngredient.ingredientSprite.depth = 7;
		pooledObjectIngredient.gameObject.SetActive(true);
		pooledObjectIngredient.transform.parent = ingredientSpawnPoint.transform;
		pooledObjectIngredient.transform.localPosition = new Vector3(ingredientMoveDisInterval * orderIdx, 0f, 0f);
		pooledObjectIngredient.transform.localScale = Vector3.one;
		pooledObjectIngredient.boxOpenBgObj.gameObject.SetActive(false);
		pooledObjectIngredient.data = data;
		pooledObjectIngredient.IngredientUpdate();
		ingredientList.Add(pooledObjectIngredient);
		return pooledObjectIngredient;
	}

	/// <summary>
	/// Finished items sit at slot 7, one past the last moving slot 6. Their gauge is hidden and
	/// their sprite is named after the product number. Unlike MakeSavedIngredient, this does not
	/// call IngredientUpdate.
	/// </summary>
	public Ingredient MakeSavedIngredientEnd(IngredientData data)
	{
		Ingredient pooledObjectIngredient = factory.gameManager.GetPooledObjectIngredient();
		pooledObjectIngredient.ingredientSprite.depth = 7;
		pooledObjectIngredient.gameObject.SetActive(true);
		pooledObjectIngredient.transform.parent = ingredientSpawnPoint.transform;
		pooledObjectIngredient.transform.localPosition = new Vector3(ingredientMoveDisInterval * 7f, 0f, 0f);
		pooledObjectIngredient.transform.localScale = Vector3.one;
		pooledObjectIngredient.boxOpenBgObj.gameObject.SetActive(false);
		pooledObjectIngredient.ingredientGuageSprite.gameObject.SetActive(false);
		pooledObjectIngredient.ingredientSprite.spriteName = data.productNumber.ToString();
		pooledObjectIngredient.data = data;
		ingredientEndList.Add(pooledObjectIngredient);
		return pooledObjectIngredient;
	}

	/// <summary>
	/// Loads saved state and sets isLoadedSavedData, then waits one frame and loops forever. Each
	/// pass refreshes the UI and then checks, in order, for no assigned product, a full end pile
	/// and an unfinished item at slot 6. Any of these waits one frame and skips the timer. Only a
	/// free rail clears the siren, may spawn an item, advances the timer and then waits one second.
	/// </summary>
	private IEnumerator InitCoroutine()
	{
		LoadSavedIngredient();
		isLoadedSavedData = true;
		StringBuilder facNumStr = new StringBuilder();
		facNumStr.Append("M");
		// D2 pads the index to two digits, so index 3 shows as M03.
		facNumStr.Append(factory.data.index.ToString("D2"));
		factoryNumLbl.text = facNumStr.ToString();
		yield return null;
		WaitForSeconds delay = new WaitForSeconds(1f);
		while (true)
		{
			LoadAlbaRailUI();
			factoryLvLbl.text = factory.makeRail.factoryLv.ToString();
			if (assignedProductNumber >= 0)
			{
				if (IsEnoughIngredient(StatManagerScript.statDB.GetProductIngredient(assignedProductNumber, DataManager.Instance.productDataList[assignedProductNumber].lv)))
				{
					ingredientAlertObj.SetActive(false);
				}
				else
				{
					ingredientAlertObj.SetActive(true);
				}
			}
			if (timeLv + 1 < StatManagerScript.statDB.factoryTimeArrayLength)
			{
				timerObj.SetActive(true);
				timerMaxObj.SetActive(false);
			}
			else
			{
				timerObj.SetActive(false);
				timerMaxObj.SetActive(true);
			}
			if (currentTime >= StatManagerScript.statDB.GetFactoryTime(timeLv))
			{
				timerLbl.text = "0";
				timerGuageSprite.fillAmount = 0f;
			}
			else
			{
				timerLbl.text = (StatManagerScript.statDB.GetFactoryTime(timeLv) - currentTime).ToString();
				timerGuageSprite.fillAmount = (float)currentTime / StatManagerScript.statDB.GetFactoryTime(timeLv);
			}
			LoadProductRailUI();
			finishProcLbl.text = ingredientEndList.Count.ToString();
			finishProcTotalLbl.text = StatManagerScript.statDB.GetFactoryVolume(volumeLv).ToString();
			makeFinishProcLbl.text = ingredientEndList.Count.ToString();
			makeFinishProcTotalLbl.text = StatManagerScript.statDB.GetFactoryVolume(volumeLv).ToString();
			// With no product assigned, the loop only refreshes the UI, and it does so every frame
			// rather than every second.
			if (assignedProductNumber < 0)
			{
				yield return null;
				continue;
			}
			if (ingredientEndList.Count >= StatManagerScript.statDB.GetFactoryVolume(volumeLv))
			{
				if (!sirenAnim.enabled)
				{
					SirenOn();
				}
				yield return null;
				continue;
			}
			// An unfinished item at slot 6 blocks the rail. Tutorial step 14 is advanced here, and
			// step 15 below once the rail is free.
			if (!IsLastIngredientEnd())
			{
				if (factory.uiManager.tutorialPanel.tutorialStep == 14)
				{
					factory.uiManager.TapTutorialUI();
				}
				if (!sirenAnim.enabled)
				{
					SirenOn();
				}
				yield return null;
				continue;
			}
			SirenOff();
			if (factory.uiManager.tutorialPanel.tutorialStep == 15)
			{
				factory.uiManager.TapTutorialUI();
			}
			// A new item is spawned only while no item holds slot 0. Its ingredient cost is
			// deducted before the item is created.
			if (IsIngredientZeroEmpty() && assignedProductNumber >= 0)
			{
				int reducingValue = StatManagerScript.statDB.GetProductIngredient(assignedProductNumber, DataManager.Instance.productDataList[assignedProductNumber].lv);
				if (IsEnoughIngredient(reducingValue))
				{
					DataManager.Instance.gameData.ingredient -= reducingValue;
					Ingredient ingredient = MakeIngredient(null);
					// The loop waits for the drop tween to finish before refreshing the item, so
					// no second drop can start during that time.
					yield return IngredientDropTween(ingredient).WaitForCompletion();
					ingredient.IngredientUpdate();
				}
				else if (!sirenAnim.enabled)
				{
					SirenOn();
				}
			}
			ReduceTimer();
			yield return delay;
		}
	}

	/// <summary>
	/// The rail tween runs alongside the item move tween. The end pile is restacked only after the
	/// item tween completes.
	/// </summary>
	public IEnumerator MoveRail()
	{
		RailMoveTween();
		yield return IngredientListMoveTween().WaitForCompletion();
		IngredientEndListStack();
	}

	/// <summary>
	/// Does nothing without an assigned product. The reset uses a strict greater-than: with a
	/// factory time of 5, the calls show 5 down to 0 while the count climbs to 6. The next call
	/// finds 6, resets to 0, starts MoveRail and shows 5 again.
	/// </summary>
	public void ReduceTimer()
	{
		if (assignedProductNumber >= 0)
		{
			if (currentTime > StatManagerScript.statDB.GetFactoryTime(timeLv))
			{
				currentTime = 0;
				StartCoroutine(MoveRail());
			}
			timerLbl.text = (StatManagerScript.statDB.GetFactoryTime(timeLv) - currentTime).ToString();
			timerGuageSprite.fillAmount = (float)currentTime / StatManagerScript.statDB.GetFactoryTime(timeLv);
			currentTime++;
		}
	}

	/// <summary>
	/// Button handler that lets a tap advance the timer by one step. It applies the same blocking
	/// checks as the coroutine, so a full end pile or an unfinished item at slot 6 turns the siren
	/// on instead.
	/// </summary>
	public void CallReduceTimer(GameObject obj)
	{
		factory.uiManager.BtnClickMotionSound(obj, 1.1f);
		if (ingredientEndList.Count >= StatManagerScript.statDB.GetFactoryVolume(volumeLv))
		{
			if (!sirenAnim.enabled)
			{
				SirenOn();
			}
		}
		else if (!IsLastIngredientEnd())
		{
			if (!sirenAnim.enabled)
			{
				SirenOn();
			}
		}
		else
		{
			ReduceTimer();
		}
	}

	/// <summary>
	/// With null data, DataManager supplies new data at index 0 for the assigned product. The item
	/// starts 90 units above the spawn point for the drop tween and goes to the front of
	/// ingredientList. Its makeCount comes from the click level table.
	/// </summary>
	public Ingredient MakeIngredient(IngredientData data)
	{
		if (data == null)
		{
			data = DataManager.Instance.NewIngredientData(0, factoryType, assignedProductNumber);
		}
		Ingredient pooledObjectIngredient = factory.gameManager.GetPooledObjectIngredient();
		pooledObjectIngredient.ingredientSprite.depth = 7;
		pooledObjectIngredient.gameObject.SetActive(true);
		pooledObjectIngredient.transform.parent = ingredientSpawnPoint.transform;
		pooledObjectIngredient.transform.localPosition = new Vector3(0f, 90f, 0f);
		pooledObjectIngredient.transform.localScale = Vector3.one;
		pooledObjectIngredient.boxOpenBgObj.gameObject.SetActive(false);
		ingredientList.Insert(0, pooledObjectIngredient);
		pooledObjectIngredient.data = data;
		pooledObjectIngredient.data.makeCount = StatManagerScript.statDB.GetAddClick(clickLv);
		return pooledObjectIngredient;
	}

	/// <summary>
	/// True when the list is empty or no item has data.index 0, meaning slot 0 is free.
	/// </summary>
	public bool IsIngredientZeroEmpty()
	{
		if (ingredientList.Count == 0)
		{
			return true;
		}
		for (int i = 0; i < ingredientList.Count; i++)
		{
			if (ingredientList[i].data.index == 0)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// True when no item has index 6 or that item is finished. If several items have index 6, the
	/// last one in the list decides.
	/// </summary>
	public bool IsLastIngredientEnd()
	{
		if (ingredientList.Count == 0)
		{
			return true;
		}
		Ingredient ingredient = null;
		for (int i = 0; i < ingredientList.Count; i++)
		{
			if (ingredientList[i].data.index == 6)
			{
				ingredient = ingredientList[i];
			}
		}
		if (ingredient == null)
		{
			return true;
		}
		if (ingredient.data.isFinished)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Shifts every finished item's index up by one; for example, 0, 1, 2 become 1, 2, 3.
	/// </summary>
	public void IngredientEndListIndexPlusOne()
	{
		for (int i = 0; i < ingredientEndList.Count; i++)
		{
			Ingredient ingredient = ingredientEndList[i];
			ingredient.data.index++;
		}
	}

	/// <summary>
	/// Lays finished items out upward by list position, capped at nine steps, so items from the
	/// tenth on share the top height. Depth follows list order, so later items draw over earlier
	/// ones.
	/// </summary>
	public void IngredientEndListStack()
	{
		for (int i = 0; i < ingredientEndList.Count; i++)
		{
			Ingredient ingredient = ingredientEndList[i];
			float stackCount = i;
			if (i > 9)
			{
				stackCount = 9f;
			}
			ingredient.transform.localPosition = new Vector2(ingredient.transform.localPosition.x, stackCount * ingredientStackDisInterval);
			ingredient.ingredientSprite.depth = i;
		}
	}

	/// <summary>
	/// Kills the siren tweens by the ids built in Init, fades the light out and resets its scale to
	/// half.
	/// </summary>
	public void SirenOff()
	{
		isSirenOn = false;
		sirenAnim.enabled = false;
		siren.spriteName = "siren0";
		sirenLight.enabled = false;
		DOTween.Kill(sirenFadeIdStr.ToString());
		DOTween.Kill(sirenScaleIdStr.ToString());
		sirenLight.DOFade(0f, 0.3f).SetEase(Ease.InOutQuad).WaitForCompletion();
		sirenLight.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
	}
}
