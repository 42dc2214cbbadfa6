/// <summary>
/// 道具：被角色拾取时释放道具技能
/// </summary>
public class Item : NoCharacterBase
{
    public int itemId;
    public ItemCtrl itemCtrl;
    public StaticPropData propData;

    public Item(int _propId, ItemCtrl _ctrl)
    {
        itemId = _propId;
        itemCtrl = _ctrl;
        thisT = _ctrl.transform;
        collider = _ctrl.GetComponent<UnityEngine.Collider>();
        propData = CoreStaticDataManager.instance.GetPropByID(_propId);
    }

    public void Use(Role _role)
    {
        // Clearing the link first makes the Update and trigger checks in ItemCtrl skip this item,
        // so it is used at most once even if another collision arrives before the object is
        // destroyed.
        itemCtrl.item = null;
        SkillManager.instance.ItemUseSkill(_role, new SkillInfo(propData.n_SkillID));
        GameManager.gameBase.AddItemGet(itemId);
        UnityEngine.Object.Destroy(itemCtrl.gameObject);
    }
}
