/*
 * An empty ScriptableObject asset type, created from the SkillTree/SitemMgr asset menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Data", menuName = "SkillTree/SitemMgr", order = 1)]
public class SkillItemMgr : ScriptableObject
{

}
