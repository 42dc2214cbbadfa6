/*
 * Drives a monster through coroutine-based movement, turning and skill use, with each step waiting
 * one fixed update. Each routine moves or rotates a transform until it reaches its goal, then sets
 * `character.lastType` to OverBusy. It stops early if the global `bCloseMonsterAI` flag is raised
 * or the character dies. Skill routines first turn the monster to face 180 degrees with
 * `RotateMonster`, then hand the first ready skill to `SkillManager`. `MonsterOutMap` chains
 * `Move` with returning the controller to the map's monster pool, so it must be started on the
 * monster's own MonoBehaviour.
 */
using UnityEngine;
using System.Collections;

public class AIBase
{
    public CharacterBase character;
    /// <summary>
    /// Set when `Attack` finds a skill still cooling and starts the run loop, and cleared when a
    /// skill is used, so the run animation is not restarted on every pass.
    /// </summary>
    public bool isMonsterMove;
    public bool breakRest;
    public bool isIdle;

    /// <summary>
    /// `character` supplies the animation and state checks, while `_current` is the transform that
    /// moves. `speed` is a distance per fixed step, not per second.
    /// </summary>
    public IEnumerator Move(CharacterBase _current, Vector3 targetPoint, float speed)
    {

        character.animation.AnimPlay(((MonsterInfo)character.characterInfo).monsterData.n_run_actID, 1, WrapMode.Loop);
        while (Vector3.Distance(_current.thisT.position, targetPoint) > 0.1f)
        {
            if (GameManager.gameBase.bCloseMonsterAI)
            {
                character.animation.AnimPlay(((MonsterInfo)character.characterInfo).monsterData.n_run_actID, 1, WrapMode.Loop);
                character.lastType = CharacterType.OverBusy;
                yield break;
            }

            if (_current.type == CharacterType.Dead || _current.lastType == CharacterType.Dead)
            {
                character.lastType = CharacterType.OverBusy;
                yield break;
            }

            // A plain break, not a yield break, so a state change still falls through to the run
            // animation and OverBusy after the loop.
            if (character.type != CharacterType.Run && character.type != CharacterType.Alert && character.type != CharacterType.OutMap)
                break;

            _current.thisT.LookAt(targetPoint);
            _current.thisT.position = Vector3.MoveTowards(_current.thisT.position, targetPoint, speed);
            yield return new WaitForFixedUpdate();
        }
        character.animation.AnimPlay(((MonsterInfo)character.characterInfo).monsterData.n_run_actID, 1, WrapMode.Loop);
        character.lastType = CharacterType.OverBusy;
    }

    /// <summary>
    /// Starts `Attack02` alongside the move, so the monster can fire while it travels.
    /// </summary>
    public IEnumerator AtkMove(CharacterBase _current, Vector3 targetPoint, float speed)
    {

        _current.mono.StartCoroutine(Attack02());
        while (Vector3.Distance(_current.thisT.position, targetPoint) > 0.1f)
        {
            if (GameManager.gameBase.bCloseMonsterAI)
            {
                character.animation.AnimPlay(((MonsterInfo)character.characterInfo).monsterData.n_run_actID, 1, WrapMode.Loop);
                character.lastType = CharacterType.OverBusy;
                yield break;
            }
            // Death ends the routine without touching `lastType`.
            if (_current.type == CharacterType.Dead || _current.lastType == CharacterType.Dead)
                yield break;
            if (character.type == CharacterType.OutMap)
            {
                character.lastType = CharacterType.OverBusy;
                yield break;
            }
            // Leaving Run or Alert falls through to the code after the loop, which marks the
            // monster OutMap just as arriving does.
            if (character.type != CharacterType.Run && character.type != CharacterType.Alert)
                break;
        
            _current.thisT.position = Vector3.MoveTowards(_current.thisT.position, targetPoint, speed);
            yield return new WaitForFixedUpdate();
        }

        character.type = CharacterType.OutMap;
        character.lastType = CharacterType.OverBusy;
    }

    /// <summary>
    /// Like `Move`, but it ignores other state changes and, on arrival, turns the monster to 180
    /// degrees before finishing.
    /// </summary>
    public IEnumerator Move2Center(CharacterBase _current, Vector3 targetPoint, float speed)
    {

        character.animation.AnimPlay(((MonsterInfo)character.characterInfo).monsterData.n_run_actID, 1, WrapMode.Loop);
        while (Vector3.Distance(_current.thisT.position, targetPoint) > 0.1f)
        {
            if (GameManager.gameBase.bCloseMonsterAI)
            {
                character.animation.AnimPlay(((MonsterInfo)character.characterInfo).monsterData.n_run_actID, 1, WrapMode.Loop);
                character.lastType = CharacterType.OverBusy;
                yield break;
            }

            if (_current.type == CharacterType.Dead || _current.lastType == CharacterType.Dead)
                yield break;

            _current.thisT.LookAt(targetPoint);
            _current.thisT.position = Vector3.MoveTowards(_current.thisT.position, targetPoint, speed);
            yield return new WaitForFixedUpdate();
        }

        yield return character.mono.StartCoroutine(RotateMonster());
        character.animation.AnimPlay(((MonsterInfo)character.characterInfo).monsterData.n_run_actID, 1, WrapMode.Loop);
        character.lastType = CharacterType.OverBusy;
    }

    /// <summary>
    /// Walks toward `_pos01` through four waypoints, 40, 30, 20 and 10 units short of it on z. Each
    /// waypoint has a random whole-number x from -3 to 3, since the int overload of `Random.Range`
    /// excludes its max. Only death ends it early, and the AI-off flag is not checked.
    /// </summary>
    public IEnumerator MoveZLine(CharacterBase _current, Vector3 _pos01, float speed)
    {
        Vector3 targetPoint01 = new Vector3(Random.Range(-3, 4), _pos01.y, _pos01.z - 40.0f);
        Vector3 targetPoint02 = new Vector3(Random.Range(-3, 4), _pos01.y, _pos01.z - 30.0f);
        Vector3 targetPoint03 = new Vector3(Random.Range(-3, 4), _pos01.y, _pos01.z - 20.0f);
        Vector3 targetPoint04 = new Vector3(Random.Range(-3, 4), _pos01.y, _pos01.z - 10.0f);
        Vector3 targetPoint05 = _pos01;

        character.animation.AnimPlay(((MonsterInfo)character.characterInfo).monsterData.n_run_actID, 1, WrapMode.Loop);
        while (Vector3.Distance(_current.thisT.position, targetPoint01) > 0.1f)
        {
            if (_current.type == CharacterType.Dead || _current.lastType == CharacterType.Dead)
                yield break;

            _current.thisT.LookAt(targetPoint01);
            _current.thisT.position = Vector3.MoveTowards(_current.thisT.position, targetPoint01, speed);
            yield return new WaitForFixedUpdate();
        }

        while (Vector3.Distance(_current.thisT.position, targetPoint02) > 0.1f)
        {
            if (_current.type == CharacterType.Dead || _current.lastType == CharacterType.Dead)
                yield break;

            _current.thisT.LookAt(targetPoint02);
            _current.thisT.position = Vector3.MoveTowards(_current.thisT.position, targetPoint02, speed);
            yield return new WaitForFixedUpdate();
        }

        while (Vector3.Distance(_current.thisT.position, targetPoint03) > 0.1f)
        {
            if (_current.type == CharacterType.Dead || _current.lastType == CharacterType.Dead)
                yield break;

            _current.thisT.LookAt(targetPoint03);
            _current.thisT.position = Vector3.MoveTowards(_current.thisT.position, targetPoint03, speed);
            yield return new WaitForFixedUpdate();
        }

        while (Vector3.Distance(_current.thisT.position, targetPoint04) > 0.1f)
        {
            if (_current.type == CharacterType.Dead || _current.lastType == CharacterType.Dead)
                yield break;

            _current.thisT.LookAt(targetPoint04);
            _current.thisT.position = Vector3.MoveTowards(_current.thisT.position, targetPoint04, speed);
            yield return new WaitForFixedUpdate();
        }

        while (Vector3.Distance(_current.thisT.position, targetPoint05) > 0.1f)
        {
            if (_current.type == CharacterType.Dead || _current.lastType == CharacterType.Dead)
                yield break;
        
            _current.thisT.LookAt(targetPoint05);
            _current.thisT.position = Vector3.MoveTowards(_current.thisT.position, targetPoint05, speed);
            yield return new WaitForFixedUpdate();
        }

        character.animation.AnimPlay(((MonsterInfo)character.characterInfo).monsterData.n_run_actID, 1, WrapMode.Loop);
        character.lastType = CharacterType.OverBusy;
    }

    /// <summary>
    /// Turns to 180 degrees, then scans skills from the last index down and casts the first whose
    /// `currentCD` is exactly 0. With three skills, if index 2 is cooling and index 1 is ready,
    /// index 1 is used. If none are ready, the run animation plays and `lastType` is left as
    /// OverBusy. An empty skill list changes no state after the turn.
    /// </summary>
    public virtual IEnumerator Attack()
    {
        yield return GameManager.instance.StartCoroutine(RotateMonster());
        for (int i = character.characterInfo.skills.Count - 1; i >= 0; i--)
        {
            if (GameManager.gameBase.bCloseMonsterAI)
            {
                character.animation.AnimPlay(((MonsterInfo)character.characterInfo).monsterData.n_run_actID, 1, WrapMode.Loop);
                character.lastType = CharacterType.OverBusy;
                yield break;
            }

            if (character.characterInfo.skills[i].currentCD == 0)
            {
                isMonsterMove = false;
                SkillManager.instance.MonsterUseSkill(character, character.characterInfo.skills[i]);
                yield break;
            }
            else if (!isMonsterMove)
            {
                isMonsterMove = true;
                character.animation.AnimPlay(((MonsterInfo)character.characterInfo).monsterData.n_run_actID, 1, WrapMode.Loop);
            }
            character.lastType = CharacterType.OverBusy;
        }
    }

    /// <summary>
    /// The variant used during `AtkMove`. It casts the first ready skill from the end of the list,
    /// but gives up once the monster is OutMap and never sets OverBusy when nothing is ready.
    /// </summary>
    public virtual IEnumerator Attack02()
    {
        yield return GameManager.instance.StartCoroutine(RotateMonster());
        for (int i = character.characterInfo.skills.Count - 1; i >= 0; i--)
        {
            if (GameManager.gameBase.bCloseMonsterAI)
            {
                character.animation.AnimPlay(((MonsterInfo)character.characterInfo).monsterData.n_run_actID, 1, WrapMode.Loop);
                character.lastType = CharacterType.OverBusy;
                yield break;
            }

            if (character.type == CharacterType.OutMap)
            {
                yield break;
            }
            else if (character.characterInfo.skills[i].currentCD == 0)
            {
                SkillManager.instance.MonsterUseSkill(character, character.characterInfo.skills[i]);
                yield break;
            }
        }
    }

    public virtual IEnumerator Idle()
    {
        yield return GameManager.instance.StartCoroutine(RotateMonster());
        character.lastType = CharacterType.OverBusy;
    }

    /// <summary>
    /// Turns yaw toward 180 at 300 degrees per second, in the direction that does not cross 0.
    /// Starting at 270, y counts down until it is at most 180. Starting at 90, y counts up until it
    /// is at least 179. Either way it then snaps to exactly 180, keeping x and z unchanged.
    /// </summary>
    public IEnumerator RotateMonster()
    {
        float x = character.thisT.eulerAngles.x;
        float z = character.thisT.eulerAngles.z;
        float y = character.thisT.eulerAngles.y;

        if (y > 180)
        {
            while (y > 180)
            {
                if (GameManager.gameBase.bCloseMonsterAI)
                {
                    character.animation.AnimPlay(((MonsterInfo)character.characterInfo).monsterData.n_run_actID, 1, WrapMode.Loop);
                    character.lastType = CharacterType.OverBusy;
                    yield break;
                }

                if (character.type == CharacterType.Dead || character.lastType == CharacterType.Dead)
                    yield break;

                y -= Time.deltaTime * 300;
                character.thisT.eulerAngles = new Vector3(x, y, z);
                yield return new WaitForFixedUpdate();
            }
            y = 180;
            character.thisT.eulerAngles = new Vector3(x, y, z);
        }
        else
        {
            while (y < 179)
            {
                if (GameManager.gameBase.bCloseMonsterAI)
                {
                    character.animation.AnimPlay(((MonsterInfo)character.characterInfo).monsterData.n_run_actID, 1, WrapMode.Loop);
                    character.lastType = CharacterType.OverBusy;
                    yield break;
                }

                if (character.type == CharacterType.Dead || character.lastType == CharacterType.Dead)
                    yield break;

                y += Time.deltaTime * 300;
                character.thisT.eulerAngles = new Vector3(x, y, z);
                yield return new WaitForFixedUpdate();
            }
            y = 180;
            character.thisT.eulerAngles = new Vector3(x, y, z);
        }
    }

    /// <summary>
    /// The offset is 100 units along the current road direction. A road with x of 0 moves along z,
    /// scaled by its z component; otherwise it moves along x.
    /// </summary>
    public IEnumerator MonsterOutMap()
    {
        Vector3 _delPos = Vector3.zero;
        if (Map.instance.currRoadRotation.x == 0)
            _delPos = new Vector3(0, 0, 100.0f * Map.instance.currRoadRotation.z);
        else
            _delPos = new Vector3(100.0f * Map.instance.currRoadRotation.x, 0, 0);
        yield return character.mono.StartCoroutine(Move(character, character.thisT.position + _delPos, 1.0f));
        // Runs only after the move coroutine ends, whichever way it ended, and needs `mono` to be
        // a `MonsterCtrl` for the pool to receive it.
        Map.instance.CycleMonsterPoolAdd(character.mono as MonsterCtrl);
    }

    public void MonsterInMap()
    { 
    
    }
}
