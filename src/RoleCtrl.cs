/*
 * Scene component for the player role. Init binds it to a Role and finds or adds an AnimationCtrl.
 * Update asks the role to run its per-frame checks once the game has started. OnTriggerEnter
 * passes monster contacts and monster-fired shots to TriggerEvent.
 */
using UnityEngine;
public class RoleCtrl : MonoBehaviour
{
    public Transform[] skillParents;
    public AnimationCtrl animCtrl;
    public ParticleSystem dustEffect;

    public Transform myTransform;

    public Role m_Role;
    public GameObject playerShadow;

    private Collider m_collider;
    /// <summary>
    /// The collider is looked up on first access and cached.
    /// </summary>
    public Collider thisCollider
    {
        get
        {
            if (m_collider == null)
            {
                m_collider = GetComponent<Collider>();
            }
            return m_collider;
        }
    }


    public void Init(Role _player)
    {
        myTransform = transform;
        m_Role = _player;
        m_Role.Init(this);

        // Uses an AnimationCtrl already in the children if one exists; otherwise adds one to the
        // object holding the Animation component.
        if (animCtrl == null)
        {
            animCtrl = transform.GetComponentInChildren<AnimationCtrl>();
            if (animCtrl == null)
            {
                animCtrl = transform.GetComponentInChildren<Animation>().gameObject.AddComponent<AnimationCtrl>();
            }
        }
    }



    public void Update()
    {
        if (MainGameBase.GameStart)
        {
            if (m_Role == null) { return; }
            m_Role.CherckType();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Monster contact is handled first, and the bullet checks are then skipped.
        MonsterCtrl monsterCtrl = other.GetComponent<MonsterCtrl>();
        if (monsterCtrl != null)
        {
            TriggerEvent.instance.TiggerEnter(monsterCtrl, m_Role);
            return;
        }

        // A shot's controller may sit on the collider itself or on one of its children.
        BullteCtrl bulte = other.GetComponent<BullteCtrl>();

        if (bulte == null)
        {
            bulte = other.GetComponentInChildren<BullteCtrl>();
        }
        if (bulte != null)
        {
            // The role's own shots are ignored.
            if (bulte.bullte.bullteFrom == BullteFrom.Role) { return; }

            // The exact-type comparison means only a plain BoxCollider gets the tighter hit test
            // below.
            if ((GetComponent<Collider>() != null) && (bulte.selfCollider.GetType() == typeof(BoxCollider)))
            {
                BoxCollider boxCollider = bulte.selfCollider as BoxCollider;
                // World bounds are axis-aligned, so twice their extents equals the box size only
                // when the box is unrotated and unscaled. Otherwise the tighter test applies.
                bool isTargetBoundsAlignment = (boxCollider.bounds.extents * 2)== boxCollider.size;
                if (!isTargetBoundsAlignment)
                {
                    // Bounds takes a size, so this box is centered on the collider at half its
                    // size: a 4×2×10 box gives 2×1×5. The role counts as hit only if its min
                    // corner, max corner or center lies inside.
                    var hitBounds = new Bounds(boxCollider.bounds.center, boxCollider.size * 0.5f);
                    if (!hitBounds.Contains(thisCollider.bounds.min))
                    {
                        if (!hitBounds.Contains(thisCollider.bounds.max))
                        {
                            if (!hitBounds.Contains(thisCollider.bounds.center))
                            {
                                return;
                            }
                        }
                    }
                }
            }

            TriggerEvent.instance.TiggerEnter(bulte, m_Role);
            return;
        }

    }
}
