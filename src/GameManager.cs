/*
 * Scene controller reached through the static instance and gameBase. GameStart builds a NormalGame
 * from the current battle data and initialises it and the map. In endless battles outside the
 * guidance, it gives role 0 passive skills from the in-game buffs, then runs StartGame. StartGame
 * waits for the camera reset and then the opening animation, and only then sets GameStart and
 * shows the UI. Update does nothing until GameStart; after that it refreshes the HUD and, while
 * play is running, advances live time and expires combos. ReleaseGameData clears this shared
 * static state for a restart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using PathologicalGames;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    public static MainGameBase gameBase;
    public CameraCtrl mainCamera;
    public Transform playerParent;

    public uint LevelID;
    public AnimationCurve monsterJumpCurve;
    private bool showUI = false;


    public void Awake()
    {
        instance = this;
        // Restores normal time, since CameraCtrl close-ups can leave timeScale changed.
        Time.timeScale = 1;
    }

    public void ReleaseGameData()
    {
        // Role coroutines are stopped before the roles are cleared, so none keeps running against
        // released data.
        gameBase.GameRoles().ForEach(obj => { obj.roleCtrl.StopAllCoroutines(); });
        MainGameBase.ClearRole();
        SkillManager.instance = null;
        SkillManager.isUseSkill = false;
        CameraCtrl.isCloseUp = false;
        MainGameBase.GameStart = false;
        MainGameBase.GameOver = false;
        MainGameBase.GamePause = false;
        Map.instance.GameBegin = false;
        Map.instance = null;
        BullteManager.monsterBulltes.Clear();
        instance = null;
        gameBase = null;
        showUI = false;
        Debug.Log("restart game .....");
    }

    public void GameStart()
    {
        gameBase = new NormalGame(CoreDataManager.Instance.BattleData.id);
        gameBase.DegreeofDifficulty = CoreDataManager.Instance.BattleData.difficulty;
        Umeng.GA.StartLevel(CoreDataManager.Instance.BattleData.id.ToString());
        gameBase.Init();
        Map.instance.Init();
        // A fresh list is assigned on every start, so earlier passive skills are dropped.
        gameBase.GetRole(0).characterInfo.passiveSkills = new List<SkillInfo>();
        if (!Guidance.instance.IsInGuidance && CoreDataManager.Instance.BattleData.type == (int)eBattleType.EndlessBattle)
        {
            foreach (var buff in CoreDataManager.InGameBufLst)
            {
                Debug.Log(buff.buffId+"||"+buff.number);
                // Buff entries with a zero ID or a zero count grant nothing.
                if (buff.buffId != 0 && buff.number != 0)
                {
                    gameBase.GetRole(0).characterInfo.passiveSkills.Add(new SkillInfo(buff.buffId));
                }
            }
        }
        
        StartCoroutine(StartGame());
    }

    private IEnumerator StartGame()
    {
        gameBase.CanForwardMove = true;
        SoundManager.instance.PlayBGMusic(110001);
        // Yielding on StartCoroutine waits for each camera step to finish, so the reset always
        // completes before the opening animation starts.
        yield return StartCoroutine(mainCamera.StartGameCamera());
        yield return StartCoroutine(mainCamera.openingAmin.StartAnim(gameBase.GetRole(0).thisT));
        MainGameBase.GameStart = true;
        showUI = true;
        gameBase.StartGame();
        UIManager.GetUI<MainGameUI>().ShowUp();
        gameBase.StartPassivSkill();
    }

    public void ShowBossHp(bool _flag)
    {
        if (_flag)
            StartCoroutine(UIManager.GetUI<MainGameUI>().BossHPEff());
        else
            UIManager.GetUI<MainGameUI>().HideBossHp();
    }
    //boss warnning
    public void ShowBossWarnning(bool _isShow)
    {
        UIManager.GetUI<MainGameUI>().ShowWarnning(_isShow);
    }
    private void Update()
    {
        if (!MainGameBase.GameStart)
        {
            return;
        }
        if (showUI)
        {
            UpdateGameUI();
        }
        if (MainGameBase.GameStart && !MainGameBase.GamePause && !MainGameBase.GameOver)
        {
            // Live time advances only while play is running, not paused and not over.
            gameBase.LiveTime += Time.deltaTime;
            if (gameBase.comboNum > 0)
            {
                // A combo expires once live time is more than 3 s past LiveTimeMark: with a mark
                // of 10 and a live time of 13.5, the combo is hidden and reset.
                if (gameBase.LiveTime - gameBase.LiveTimeMark > 3)
                {
                    if (gameBase.comboNum != 0)
                    {
                        UIManager.GetUI<MainGameUI>().HideCombo();
                    }
                    gameBase.comboNum = 0;
                }
            }
        }
    }

    private void UpdateGameUI()
    {
        UIManager.GetUI<MainGameUI>().UpdateChestCount(gameBase.chest);
        UIManager.GetUI<MainGameUI>().UpdateGrades(gameBase.Score);
        UIManager.GetUI<MainGameUI>().UpdateHp(gameBase.GetRole(0).characterInfo._hp, gameBase.GetRole(0).characterInfo.max_hp);
        UIManager.GetUI<MainGameUI>().SkillCD(gameBase.GetRole(0).characterInfo.skills[0].currentCD,
            gameBase.GetRole(0).characterInfo.skills[0].skillCD);

        // The shield cooldown is shown only while shield buffs bought exceed shields used, for
        // example 2 bought and 1 used.
        if (CoreDataManager.ShieldBuffCount - gameBase.UseShieldCount > 0)
        {
            UIManager.GetUI<MainGameUI>().ShieldCD((gameBase.GetRole(0).characterInfo as RoleInfo).shieldSkill.currentCD,
                (gameBase.GetRole(0).characterInfo as RoleInfo).shieldSkill.skillCD);
        }
    }
}
