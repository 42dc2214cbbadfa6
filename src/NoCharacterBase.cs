/*
 * Non-character object that carries only a collider beyond the base object data.
 */
using UnityEngine;

public class NoCharacterBase : ObjectBase
{
    public Collider collider;
}
