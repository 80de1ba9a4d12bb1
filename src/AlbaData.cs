using UnityEngine;

public class AlbaData : IReuseCellData
{
	public int m_Index = 0;
	/// <summary>
	/// Index is the cell position used by the reuse grid, separate from index below.
	/// </summary>
	public int Index { get { return m_Index; } set { m_Index = value; } }

	public int index; // 'Baseline_Factory' index, Albalist[(int)'index'] 하면 해당 직원 AlbaData가 나오게끔
	public int lv;
	public int factoryIndex;
	public Enums.FACTORY_TYPE factoryType;
	public int factoryDepth;
	public int pay;
	public int fatigue;
	public int stress;
	public bool isStrike;
}
