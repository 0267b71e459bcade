using UnityEngine;

/// <summary>
/// Shop item names and descriptions by item id, filled in the scene. MyInfo finds each table
/// by its object's name and type: one object a language, plus the default one.
/// </summary>
public class ItemMgr : MonoBehaviour
{
	public string[] m_strItemName;

	public string[] m_strItemDesc;
}

public class ItemMgrKor : ItemMgr
{
}

public class ItemMgrEng : ItemMgr
{
}

public class ItemMgrJP : ItemMgr
{
}

/// <summary>
/// Pet names by index, filled in the scene; one object a language (MyInfo.GetPetName).
/// </summary>
public class PetName : MonoBehaviour
{
	public string[] m_strPetName;
}

public class PetNameKor : PetName
{
}

public class PetNameEng : PetName
{
}

public class PetNameCH : PetName
{
}

public class PetNameJP : PetName
{
}
