/*
 * Builds a continuous road out of segment prefabs ahead of the player, then recycles segments and
 * monsters by name or id. Each frame, Update measures how far the player has moved along the
 * current segment and advances a global row counter in 10-unit steps. On each step it asks a
 * straight segment ahead to generate one row of content. Every tenth step it appends a new segment
 * and retires the first one. CreatMap joins segments end to start and carries a turn's direction
 * onto the straight segments that follow. The remaining methods convert between grid cell indices
 * and world positions, choose endless-mode row content, spawn items and monsters, and answer range
 * and free-column queries.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

//地图管理   风格类型  1：首次进入 流程 随机砖块组合

public class Map : MonoBehaviour {

    /// <summary>
    /// Assigned in both Awake and Init, so other code reaches the live map through it.
    /// </summary>
    public static Map instance;
    /// <summary>
    /// Copied from CoreDataManager in Init; its type and roadGroup decide which segment ids
    /// CreatMap loads.
    /// </summary>
    public StaticBattleSceneData sceneRoadData;
    public Transform mapParent;

    /// <summary>
    /// While true, the next Update runs CurveCreatMap instead of row tracking and clears the flag.
    /// </summary>
    public bool isCurveEff;//转弯特效显示

    /// <summary>
    /// Written only by the isNextRoadCurve getter: 2 when the segment after the current one turns,
    /// otherwise 0. Update does not generate rows whose in-segment index is below it.
    /// </summary>
    public int makeEmptyRoadCount;
    /// <summary>
    /// While true, CreateMonster deactivates each new monster and parks it in hideMonsterPool until
    /// ShowObj runs.
    /// </summary>
    public bool isBossExit;//boss已经出现，不再出现怪物和道具

    public uint currObjIndex;//一行标记      
    /// <summary>
    /// Counts generated rows within an 80-row cycle and selects their content in
    /// ReturnEndlessLevelRoadId; it goes back to 0 when it reaches m_realRoundMax.
    /// </summary>
    int m_currRoundMark;//砖块行数计数
    /// <summary>
    /// Row at which the boss appears, drawn from 51–55 in Init and again at the start of each
    /// cycle.
    /// </summary>
    int m_maxRoundMark;//关卡砖块行数
    

    public bool GameBegin;

    /// <summary>
    /// End point of the last appended segment; the next segment is placed here so segments join end
    /// to start.
    /// </summary>
    Vector3 m_roadClonePos;
    /// <summary>
    /// The segment retired at the previous segment change. It enters mapCyclePool only at the next
    /// change, one change after it leaves mapPool.
    /// </summary>
    RoadCtrl m_wasteRoad;
    /// <summary>
    /// Signed distance from the current segment's start, measured along its travel direction, so it
    /// grows as the player advances.
    /// </summary>
    float m_delDistance;
    /// <summary>
    /// Expected step within the current segment, 1–10, derived from CurrentRountCount.
    /// </summary>
    int m_realDistance;
    /// <summary>
    /// Direction left by the most recent turning segment; later straight segments are rotated to
    /// match it.
    /// </summary>
    Vector3 m_lastRoadRotatin;

    /// <summary>
    /// Live segments in road order. Index 0 is the one the player is on. Update and the getters
    /// read indices 0–2, so the list must hold at least three.
    /// </summary>
    public List<RoadCtrl> mapPool;
    /// <summary>
    /// Retired segments kept for reuse and matched by object name, with at most three per name.
    /// </summary>
    List<RoadCtrl> mapCyclePool;
    public List<MonsterCtrl> hideMonsterPool;
    public List<ItemCtrl> hideItemPool;
    public GameObject itemPa;
    public GameObject monsterPa;

    /// <summary>
    /// Element 0 is used as-is as segment 0 rather than being instantiated.
    /// </summary>
    public RoadCtrl[] roadCtrlLst = new RoadCtrl[1];         

    public List<Monster> monsterGroup = new List<Monster>();      
   
    /// <summary>
    /// World x of grid column 0; column c lies at -3.5 + c, one unit apart.
    /// </summary>
    float firstColumnX = -3.5f;
    /// <summary>
    /// Forward offset of grid row 0 from a segment's start.
    /// </summary>
    float firstRowZ = 1;    

    /// <summary>
    /// Number of segments Init creates; it also offsets the index of segments appended later.
    /// </summary>
    uint maxCurrentMapPool = 3;
    /// <summary>
    /// Length of one row cycle: boss rows come first, then empty and reward rows up to row 80.
    /// </summary>
    int m_realRoundMax = 80;
    /// <summary>
    /// Integer division before the cast: for every value Init can draw (51–55), (m_maxRoundMark -
    /// 8) / 7 gives 6, so m_firstPartRound is always 12.
    /// </summary>
    uint m_aveRoundValue
    {
        get
        {
            return (uint)((m_maxRoundMark - 8) / 7);
        }
    }
    uint m_firstPartRound
    {
        get
        {
            return m_aveRoundValue * 2;
        }
    }
    /// <summary>
    /// Example with m_maxRoundMark 53: 53 - 12 - 6 = 35, and m_thirdPartRound is 53 - 4 = 49.
    /// </summary>
    uint m_secondPartRound
    {
        get
        {
            return (uint)(m_maxRoundMark - 2 * m_aveRoundValue - 6);
        }
    }
    uint m_thirdPartRound
    {
        get
        {
            return (uint)(m_maxRoundMark - 4);
        }
    }  

    List<string> endlessMapIds = new List<string>();
              

    List<Item> totalItemPool = new List<Item>();
    public List<MonsterCtrl> totalMosterPool = new List<MonsterCtrl>();
    Dictionary<int, List<MonsterCtrl>> m_cycleMonsterPool = new Dictionary<int, List<MonsterCtrl>>();

    

    #region PropType

    /// <summary>
    /// Start point of the current segment, or Vector3.zero if that list entry is null; an empty
    /// list throws instead.
    /// </summary>
    public Vector3 roadStartPos
    {
        get
        {
            if (mapPool[0] == null)
            {
                return Vector3.zero;
            }
            else
            {
                return mapPool[0].startPos.position;
            }

        }

    }

    /// <summary>
    /// Reading this getter also rewrites makeEmptyRoadCount. curveStarPos and curveEndPos call it,
    /// so reading those updates the count as well.
    /// </summary>
    public bool isNextRoadCurve
    {
        get{            
            if (mapPool[1] != null)
            {
                if (mapPool[1].nextRotation != Vector3.zero)
                {
                    makeEmptyRoadCount = 2;
                    return true;

                }
                else 
                {
                    makeEmptyRoadCount = 0;
                    return false;
                }

            } 
            else
            {
                makeEmptyRoadCount = 0;
                return false;
            }
        }
    }

    public Vector3 curveStarPos
    {
        get
        {
            if (isNextRoadCurve)
                return mapPool[1].startPos.position;
            else
                return Vector3.zero;
        }
    }

    public Vector3 curveEndPos
    {
        get
        {
            if (isNextRoadCurve)
                return mapPool[1].endPos.position;
            else
                return Vector3.zero;
        }
    }

    /// <summary>
    /// Travel direction of the current segment, such as (0,0,1) or (-1,0,0); falls back to forward
    /// when the entry is null.
    /// </summary>
    public Vector3 currRoadRotation
    {
        get{
            if (mapPool[0] != null)
            {
                return mapPool[0].selfRotation;
            }
            else
            {
                return Vector3.forward;
            }
        }
    }
    #endregion

    public void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Resets all road state, empties mapParent, builds segments 0, 1 and 2, and only then sets
    /// GameBegin so Update starts working.
    /// </summary>
    public void Init()
    {
        if (instance == null)
        {
            instance = this;
        }
        sceneRoadData = CoreDataManager.Instance.BattleData;

        // Global row counter shared through CoreDataManager. Update compares it with travelled
        // distance and uses it to time segment changes.
        CoreDataManager.CurrentRountCount = 1;
        m_roadClonePos = Vector3.zero;
        mapPool = new List<RoadCtrl>();

        endlessMapIds.Add("scene_city_03");
        endlessMapIds.Add("scene_city_04");


        NGUITools.DestroyChildren(mapParent);

        isCurveEff = false;
        isBossExit = false;
        // The integer overload of Random.Range excludes its maximum, giving 51–55.
        m_maxRoundMark = UnityEngine.Random.Range(51, 56);//51-55
        m_delDistance = 0;
        m_realDistance = 0;
        m_currRoundMark = 0;
        currObjIndex = 0;
        m_lastRoadRotatin = Vector3.zero;
        m_wasteRoad = null;
        
        mapPool = new List<RoadCtrl>();
        mapCyclePool = new List<RoadCtrl>();

        hideMonsterPool = new List<MonsterCtrl>();
        hideItemPool = new List<ItemCtrl>();

        InitGradList();

        // Index 0 reuses roadCtrlLst[0]; indices 1 and 2 are loaded or pooled by CreatMap.
        for (uint i = 0; i < maxCurrentMapPool; i++)
        {
            CreatMap(i);
        }

        GameBegin = true;
    }
    void Update()
    {

        if (!GameBegin)
        {

            return;
        }

        if (isCurveEff)
        {

            isCurveEff = false;

            CurveCreatMap();

            return;
        }
        // When direction x is 0 the road runs along z, and multiplying by its sign keeps the
        // distance positive. Example: direction (0,0,-1) with the player 23 units below the
        // start's z gives 23.
        if (mapPool[0].selfRotation.x == 0)//牵角计算实际路程与预估路程比较生成砖块
        {
            m_delDistance = (GameManager.instance.playerParent.position.z - roadStartPos.z) * mapPool[0].selfRotation.z;
        }
        else
        {
            m_delDistance = (GameManager.instance.playerParent.position.x - roadStartPos.x) * mapPool[0].selfRotation.x;
        }

        // Maps the counter to 1–10 within a segment. Example: 13 gives 3, while 10 and 20 give 10.
        if((CoreDataManager.CurrentRountCount % 10)==0)
        {
            m_realDistance = 10;
        }
        else{
             m_realDistance = (int)(CoreDataManager.CurrentRountCount % 10);
        }       

        // Fires once per 10 units. Example: at count 3 it fires while the player is 30–39.99 units
        // in, then the counter moves to 4.
        if ((int)(m_delDistance / 10) == m_realDistance)
        {
            // Reading the getter refreshes makeEmptyRoadCount for the conditions below.
            bool nextIsCurve = isNextRoadCurve;//更新 makeEmptyRoadCount

                //满足下一段的创建条件
                if (mapPool[1].nextRotation == Vector3.zero&&(CoreDataManager.CurrentRountCount-1)%10>=makeEmptyRoadCount)
                {                    
                    // The row goes to mapPool[1] when that segment is straight; (count-1)%10 is
                    // the row index 0–9 inside it. When mapPool[1] turns, mapPool[2] receives rows
                    // instead, and rows 0 and 1 are skipped because makeEmptyRoadCount is then 2.
                    m_currRoundMark++;
                    StartCoroutine(mapPool[1].GenerateOneRoad((CoreDataManager.CurrentRountCount - 1) % 10));
                    
                    // After 80 generated rows the cycle restarts with a newly drawn boss row.
                    if (m_currRoundMark == m_realRoundMax)
                    {
                        m_currRoundMark = 0;
                        m_maxRoundMark = UnityEngine.Random.Range(51, 56);
                    }
                }
                else if (mapPool[2].nextRotation == Vector3.zero && (CoreDataManager.CurrentRountCount - 1) % 10 >= makeEmptyRoadCount)
                {
                    m_currRoundMark++;                   
                   
                    // Turning segments never receive generated rows.
                    StartCoroutine(mapPool[2].GenerateOneRoad((CoreDataManager.CurrentRountCount - 1) % 10));
                   
                    if (m_currRoundMark == m_realRoundMax)
                    {
                        m_currRoundMark = 0;
                        m_maxRoundMark = UnityEngine.Random.Range(51, 56);
                    }
                }

                // Every tenth step closes a segment: append one ahead, hand the previously retired
                // segment to the cycle pool, and retire the current one.
                if (CoreDataManager.CurrentRountCount >= 10 && CoreDataManager.CurrentRountCount % 10 == 0)//当砖块行数为10倍数时，表示这块砖块这段路结束了
                {
                    m_delDistance = 0;                                    
                  
                    // Example: count 10 gives 1 + 3 - 1 = 3 and count 20 gives 4, continuing after
                    // the indices 0–2 built by Init.
                    uint index = CoreDataManager.CurrentRountCount / 10 + maxCurrentMapPool - 1;
                    CreatMap(index);                  
                    
                    if (m_wasteRoad != null)
                    {
                        AddToMapCyclePool(m_wasteRoad);
                    }
                    // Segment 0 (the roadCtrlLst entry) has thisRoadCount 0; it is dropped from
                    // mapPool but never pooled.
                    if (mapPool[0].thisRoadCount != 0)
                    {
                        m_wasteRoad = mapPool[0];
                    }

                    mapPool.RemoveAt(0);

                }
                // Advances on every distance step, whether or not a row was generated.
                CoreDataManager.CurrentRountCount++;

        }
    }

    /// <summary>
    /// Performs the same segment change as the tenth-step branch in Update, but is triggered by
    /// isCurveEff and leaves the counter unchanged. Example: count 15 gives index 1 + 3 = 4.
    /// </summary>
    void CurveCreatMap()
    {
        m_delDistance = 0;
        uint index = CoreDataManager.CurrentRountCount / 10 + maxCurrentMapPool;
        CreatMap(index);        
        if (m_wasteRoad != null)
        {
            AddToMapCyclePool(m_wasteRoad);
        }
        if (mapPool[0].thisRoadCount != 0)
        {
            m_wasteRoad = mapPool[0];
        }
        mapPool.RemoveAt(0);
    }

    void CreatMap(uint _currCount)
    {

        // The integer overload of Random.Range gives 0 or 1, so only the first two endlessMapIds
        // entries are ever picked.
        int randomIndex = UnityEngine.Random.Range(0, 2);
        string mapId = endlessMapIds[randomIndex];
        RoadCtrl map = roadCtrlLst[0];
        if (_currCount >= 1)
        {

            // In endless mode every segment whose index n has (n+1) divisible by 8 uses
            // scene_pass_01, for example 7, 15 and 23; the others use the random city id.
            if (sceneRoadData.type == (int)eBattleType.EndlessBattle) {
                if (_currCount > 0 && (_currCount + 1) % 8 == 0){
                    mapId = "scene_pass_01";
                }                
            }
            else if (_currCount >= CoreStaticDataManager.instance.GetBattleRoadByID(sceneRoadData.roadGroup).RoadId.Length)
            {
                // In other modes, index n reads RoadId[n-1], so any n at or past the array length
                // takes scene_pass_01.
                mapId = "scene_pass_01";
            }
            else
            {
                  mapId = CoreStaticDataManager.instance.GetResourceById(CoreStaticDataManager.instance.GetBattleRoadByID(sceneRoadData.roadGroup).RoadId[_currCount - 1]).str_ResourceName;
            }

            
            // Both helpers match by object name, which is why fresh clones are renamed to their id
            // below.
            if (ReturnRoadCtrl(mapId) != null && MapCyclePoolContainNum(mapId) > 0)
            {
                map = ReturnRoadCtrl(mapId);
                mapCyclePool.Remove(map);
                map.transform.position = m_roadClonePos;
                
            }
            else
            {
                map = Instantiate(ResourcesManager.GetResoure<RoadCtrl>(ResourcesType.Map, mapId), m_roadClonePos, Quaternion.identity);
                // Names the clone after its id so later cycle-pool lookups can find it.
                map.gameObject.name = mapId;
                
            }
            map.gameObject.transform.parent = mapParent;
        }

        // Reachable only for index 0 when roadCtrlLst[0] is empty; mapPool is left unchanged.
        if (map == null)
        {
            return;
        }

        map.thisRoadCount = _currCount;

        // A straight segment placed after a turn takes that turn's direction. z = 1 gives 0°, z =
        // -1 gives -180°, x = 1 gives 90° and x = -1 gives -90°. A turning segment instead keeps
        // its own rotation and records its nextRotation for the segments after it.
        if (map.nextRotation == Vector3.zero && m_lastRoadRotatin != Vector3.zero)
        {
            if (m_lastRoadRotatin.x == 0)
            {
                map.gameObject.transform.localRotation = Quaternion.Euler(0, m_lastRoadRotatin.z * 180, 0);
            }
            else
            {
                map.gameObject.transform.localRotation = Quaternion.Euler(0, m_lastRoadRotatin.x * 90, 0);
            }
            map.selfRotation = m_lastRoadRotatin;
        }
        else
        {
            m_lastRoadRotatin = map.nextRotation;
        }             
        
        // The next segment will start where this one ends.
        m_roadClonePos = map.endPos.position;              
        
        mapPool.Add(map);
    }

    /// <summary>
    /// Keeps at most three retired segments per name; any further ones are destroyed.
    /// </summary>
    void AddToMapCyclePool(RoadCtrl _rc)
    {
        if (MapCyclePoolContainNum(_rc.name) >= 3)
        {            
             Destroy(_rc.gameObject);
        }
        else
        {            
            mapCyclePool.Add(_rc); 
        }
    }

    int MapCyclePoolContainNum(string _name)
    {
        int count = 0;
        for (int i = 0; i < mapCyclePool.Count; i++)
        {
            if (mapCyclePool[i].gameObject.name == _name)
            {
                count++;
            }
        }
        return count;
    }

    RoadCtrl ReturnRoadCtrl(string _name)
    {
        for (int i = 0; i < mapCyclePool.Count; i++)
        {
            if (mapCyclePool[i].name == _name)
            {
                return mapCyclePool[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Maps m_currRoundMark to a row content id. With m_maxRoundMark 53: rows 0–12 are monsters,
    /// 13–14 items, 15–35 monsters, 36–37 items, 38–49 monsters, 50 items, 51–52 empty, 53 boss,
    /// 54–60 empty, 61–70 rewards and 71–80 empty.
    /// </summary>
    public int ReturnEndlessLevelRoadId()
    {
        int roadId = CoreStaticDataManager.instance.m_StaticRoadData_Empty.n_RoadID; 
        
        if (m_currRoundMark <= m_firstPartRound)
        {
            int index = UnityEngine.Random.Range(0, CoreStaticDataManager.instance.m_dicStaticRoadData_Monster_Endless.Count);
            roadId = CoreStaticDataManager.instance.m_dicStaticRoadData_Monster_Endless[index].n_RoadID;
        }
        else if (m_currRoundMark > m_firstPartRound && m_currRoundMark <= m_firstPartRound + 2)
        {
            int index = UnityEngine.Random.Range(0, CoreStaticDataManager.instance.m_dicStaticRoadData_Item.Count);	
	        roadId = CoreStaticDataManager.instance.m_dicStaticRoadData_Item[index].n_RoadID;   
        }
        else if (m_currRoundMark > (m_firstPartRound + 2) && m_currRoundMark <= m_secondPartRound)
        {
            int index = UnityEngine.Random.Range(0, CoreStaticDataManager.instance.m_dicStaticRoadData_Monster_Endless.Count);
            roadId = CoreStaticDataManager.instance.m_dicStaticRoadData_Monster_Endless[index].n_RoadID;
        }
        else if (m_currRoundMark > m_secondPartRound && m_currRoundMark <= m_secondPartRound + 2)
        {
            int index = UnityEngine.Random.Range(0, CoreStaticDataManager.instance.m_dicStaticRoadData_Item.Count);	
	        roadId = CoreStaticDataManager.instance.m_dicStaticRoadData_Item[index].n_RoadID;         
        }
        else if (m_currRoundMark > (m_secondPartRound + 2) && m_currRoundMark <= m_thirdPartRound)
        {
            int index = UnityEngine.Random.Range(0, CoreStaticDataManager.instance.m_dicStaticRoadData_Monster_Endless.Count);
            roadId = CoreStaticDataManager.instance.m_dicStaticRoadData_Monster_Endless[index].n_RoadID;
        }
        else if (m_currRoundMark > m_thirdPartRound && m_currRoundMark < (m_thirdPartRound + 2))
        {
            int index = UnityEngine.Random.Range(0, CoreStaticDataManager.instance.m_dicStaticRoadData_Item.Count);	
	        roadId = CoreStaticDataManager.instance.m_dicStaticRoadData_Item[index].n_RoadID;   
        }
        else if (m_currRoundMark == (m_maxRoundMark - 1) || m_currRoundMark == (m_maxRoundMark - 2))
        {
            roadId = CoreStaticDataManager.instance.m_StaticRoadData_Empty.n_RoadID;
        }
        else if(m_currRoundMark == m_maxRoundMark)
        {
            int index = UnityEngine.Random.Range(0, CoreStaticDataManager.instance.m_dicStaticRoadData_Boss.Count);
            roadId = CoreStaticDataManager.instance.m_dicStaticRoadData_Boss[index].n_RoadID;
        }
        else if(m_currRoundMark > m_maxRoundMark && m_currRoundMark <= 60)
        {
            roadId = CoreStaticDataManager.instance.m_StaticRoadData_Empty.n_RoadID;
        }
        else if (m_currRoundMark > 60 && m_currRoundMark <= m_realRoundMax - 10)
        {
            int index = UnityEngine.Random.Range(0, CoreStaticDataManager.instance.m_disStaticRoadData_Reward.Count);
            roadId = CoreStaticDataManager.instance.m_disStaticRoadData_Reward[index].n_RoadID;
        }
        else if (m_currRoundMark > m_realRoundMax - 10 && m_currRoundMark <= m_realRoundMax)
        {
            roadId = CoreStaticDataManager.instance.m_StaticRoadData_Empty.n_RoadID;
        }
        else
        {
            return roadId;            
        }
        return roadId;

        
    }

    #region 数据清理

    public void ClearAllData()
    {
        ClearItem();        
        ClearMonster();        
    }

    #endregion    

    #region 物体生成
    //在对应的位置生成道具
    public ItemCtrl CreateItem(int _itemID, Vector3 _pos)
    {        
        // Loads the item prefab by the model id of the prop; a missing resource logs a warning and
        // returns null.
        ItemCtrl itemCtrl = ResourcesManager.GetResoure<ItemCtrl>(ResourcesType.Item, CoreStaticDataManager.instance.GetPropByID(_itemID).n_MondelID);
        if (itemCtrl == null)
        {
            Debug.LogWarning("cont find prop " + _itemID);
            return null;
        }
        itemCtrl.itemId = _itemID;
        itemCtrl = Instantiate(itemCtrl);
        itemCtrl.item = new Item(_itemID,itemCtrl);
        itemCtrl.transform.position = _pos;
        itemCtrl.transform.parent = itemPa.transform;

        // Registered so that ClearItem can destroy it later.
        totalItemPool.Add(itemCtrl.item);

        return itemCtrl;
    }

    public void ClearItem()
    {
        // Destroys the game object of every Item registered by CreateItem.
        for (int i = 0; i < totalItemPool.Count; i++)
        {
            Destroy(totalItemPool[i].itemCtrl.gameObject);
        }
    }

    //在对应位置生成怪物
    public void CreateMonster(int _monsterID, Vector3 _pos)
    {  
        // Takes a pooled instance for this id if one exists, otherwise clones a new one.
        MonsterCtrl monsterCtrl = GetMonsterCtrl(_monsterID);
        if (monsterCtrl == null)
        {
            Debug.LogWarning("cont find npc " + _monsterID);
            return;            
        }
        monsterCtrl.transform.position = _pos;
        monsterCtrl.transform.parent = monsterPa.transform;

        // Position and parent are set before InitMonster, and the object is activated after
        // registration.
        monsterCtrl.InitMonster(_monsterID);

        totalMosterPool.Add(monsterCtrl);
        monsterCtrl.gameObject.SetActive(true);

        // While the boss is present, new monsters are created but immediately hidden until
        // ShowObj.
        if (isBossExit)
        {
            hideMonsterPool.Add(monsterCtrl);
            monsterCtrl.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Takes the first pooled monster for the id, removing it from the pool. Otherwise it clones
    /// the model named by the NPC data for that id.
    /// </summary>
    MonsterCtrl GetMonsterCtrl(int _monsterID)
    {
        MonsterCtrl monsterCtrl = null;
        if (m_cycleMonsterPool.ContainsKey(_monsterID    )
            && m_cycleMonsterPool[_monsterID].Count > 0)
        {
            monsterCtrl = m_cycleMonsterPool[_monsterID][0];
            m_cycleMonsterPool[_monsterID].RemoveAt(0);
        }
        else
        {
            monsterCtrl = ResourcesManager.GetResoure<MonsterCtrl>(ResourcesType.Monster, CoreStaticDataManager.instance.GetNpcByID(_monsterID).n_mondelID);
            monsterCtrl = Instantiate(monsterCtrl);            
        }
        return monsterCtrl;
    }

    /// <summary>
    /// Called when a monster leaves play. Bosses are always destroyed; others are deactivated and
    /// pooled by NPC id, with at most three per id, and any extras are destroyed.
    /// </summary>
    public void CycleMonsterPoolAdd(MonsterCtrl _monsterCtrl)
    {
        totalMosterPool.Remove(_monsterCtrl);

        if (_monsterCtrl.monster.monsterInfo.isBoss)
        {
            Destroy(_monsterCtrl.monster.thisT.gameObject);
        }
        else
        {
            if (m_cycleMonsterPool.ContainsKey(_monsterCtrl.monster.monsterInfo.monsterData.n_NpcID))
            {
                if (m_cycleMonsterPool[_monsterCtrl.monster.monsterInfo.monsterData.n_NpcID].Count >= 3)
                {
                    if (_monsterCtrl.monster.thisT.gameObject != null)
                    {
                        Destroy(_monsterCtrl.monster.thisT.gameObject);
                    }
                }
                else
                {
                    _monsterCtrl.gameObject.SetActive(false);
                    m_cycleMonsterPool[_monsterCtrl.monster.monsterInfo.monsterData.n_NpcID].Add(_monsterCtrl);
                }
            }
            else
            {
                List<MonsterCtrl> monsters = new List<MonsterCtrl>();
                monsters.Add(_monsterCtrl);
                _monsterCtrl.gameObject.SetActive(false);
                m_cycleMonsterPool.Add(_monsterCtrl.monster.monsterInfo.monsterData.n_NpcID, monsters);                
            }
        }
    }

    /// <summary>
    /// Destroys every monster still registered in totalMosterPool.
    /// </summary>
    public void ClearMonster()
    {
        for (int i = 0; i < totalMosterPool.Count; i++)
        {
            Destroy(totalMosterPool[i].gameObject);           
        }
    }
    
    #endregion                    

    //重新显示怪物和道具
    public void ShowObj()
    {
        // Reactivates everything hidden while the boss was present, then empties both hidden
        // lists.
        for (int i = 0; i < hideMonsterPool.Count; i++)
        {
            hideMonsterPool[i].gameObject.SetActive(true);
        }
        for (int i = 0; i < hideItemPool.Count; i++)
        {
            hideItemPool[i].gameObject.SetActive(true);
        }
        hideMonsterPool.Clear();
        hideItemPool.Clear();
    }

    #region 计算坐标

    /*
     *   外部获取坐标
     * _starPos       起点
     * _roadDic       方向旋转量，X单位发现（0,0,0）（0,0,1（-1））
     * _roadIndex     砖块行数
     * _objIndex      物体所在行的第几个
     *  
     */
    //返回 格子id 对应的坐标
    public Vector3 GetObjPos(Vector3 _starPos, Vector3 _roadDic, uint _roadIndex, uint _objIndex)
    {

        return _starPos + PosOffset(_roadDic, _objIndex, _roadIndex);
    }

    //计算坐标偏移量
    Vector3 PosOffset(Vector3 _dic, uint _objIndex, uint _roadIndex)
    {

        // With N = SingLine_Grid_Count, the cell index splits into a lateral cell (index % N) and
        // a forward row (index / N); roadIndex adds 10 rows per step.
        float x = 1 * (_objIndex % CONST_DATA.SingLine_Grid_Count);
        float z = 1 * (int)(_objIndex / CONST_DATA.SingLine_Grid_Count) + (_roadIndex * 10);

        Vector3 v3 = Vector3.zero;
        // On roads along x the lateral cell moves to z. Example: index 2N+3, roadIndex 1 and
        // direction (0,0,-1) give x = 3 - 3.5 = -0.5 and z = (2 + 10 + 1) × -1 = -13.
        if (_dic.x != 0)
        {
            v3 = new Vector3((z + firstRowZ) * _dic.x, 0, x + firstColumnX);
        }
        else
        {
            v3 = new Vector3(x + firstColumnX, 0, (z + firstRowZ) * _dic.z);
        }
        return v3;

    }


    /*
     * 内部计算调用
     * _roadDic       方向旋转量，X单位发现（0,0,0）（0,0,1（-1））
     * _roadIndex     砖块行数
     * _objIndex      物体所在行的第几个
     *  
     */
    //通过坐标计算，格子的id
    public uint GetObjSingleRoadIndex(Vector3 _pos, Vector3 _roadDic, Vector3 _roadStartPos)
    {

        Vector3 TrueStartPos;
        uint index = 0;
        if (_roadDic.x != 0)
        {
            TrueStartPos = new Vector3(_roadStartPos.x + _roadDic.x * firstRowZ, 0, _roadStartPos.z + firstColumnX);
            uint row = (uint)(_pos.z - TrueStartPos.z);

            uint col = (uint)(_roadDic.x * (_pos.x - TrueStartPos.x));

            index = col * CONST_DATA.SingLine_Grid_Count + row;
        }
        else
        {
            TrueStartPos = new Vector3(_roadStartPos.x + firstColumnX, 0, _roadStartPos.z + _roadDic.z * firstRowZ);

            uint row = (uint)(_pos.x - TrueStartPos.x);

            uint col = (uint)(_roadDic.z * (_pos.z - TrueStartPos.z));

            index = col * CONST_DATA.SingLine_Grid_Count + row;
        }
        return index;
    }
    #endregion

    /*
     * 内部计算调用，生成坐标，考虑所有信息，地图格子
     * Pos == X轴坐标:-1:保证砖块不落在最左边；X轴距离：10*_roadIndex * 10:第几块砖块的序号
     */

    public Vector3 GetObjPos(uint _index, uint _roadIndex)
    {

        // Each roadIndex step adds 100 units of z. Example: roadIndex 2 adds 200.
        float x = firstColumnX + 1 * (_index % CONST_DATA.SingLine_Grid_Count);
        float y, z;


        z = firstRowZ + 1 * (int)(_index / CONST_DATA.SingLine_Grid_Count) + (_roadIndex * 10) * 10;
        y = 0;

        return new Vector3(x, y, z);
    }
    /*
     * 简化GetObjPos 对于单块砖块
     */
    public Vector3 GetObjPos(uint _index)
    {
        float x = firstColumnX + 1 * (_index % CONST_DATA.SingLine_Grid_Count);
        float y, z;

        z = firstRowZ + 1 * (int)(_index / CONST_DATA.SingLine_Grid_Count);
        y = 0;

        return new Vector3(x, y, z);
    }

    /*
     * 内部计算调用
     * 反向计算道具ID
     * 单位道具(_pos.x - (int)_pos.x < 0) ? 2 - i++ : 3 + i++;原因	偏移量 +firstColumnX === -1， 距离可能小于0，所以导致算出来的为2
     *
     */
    public uint GetObjIndex(Vector3 _pos)
    {
        int i;
        if (_pos.x >= 0)
        {
            i = 4 + (int)_pos.x + (int)(_pos.z - firstRowZ + 0.5f) * CONST_DATA.SingLine_Grid_Count;
        }
        else if (_pos.x - (int)_pos.x < 0)
        {
            i = 3 + (int)_pos.x + (int)(_pos.z - firstRowZ + 0.5f) * CONST_DATA.SingLine_Grid_Count;
        }
        else
        {
            i = 4 + (int)_pos.x + (int)(_pos.z - firstRowZ + 0.5f) * CONST_DATA.SingLine_Grid_Count;
        }

        return (uint)i;
    }



    #region other

    /// <summary>
    /// 是否在预警范围--按行数来
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="Length"></param>
    /// <returns></returns>
    public bool IsInAlertRange(ObjectBase obj, int Length)
    {
        // Compares grid rows: true when the object lies 0 to Length rows ahead of the player's
        // row.
        int playerIndex = (int)GetObjIndex(GameManager.instance.playerParent.position) / CONST_DATA.SingLine_Grid_Count;
        int objIndex = (int)obj.localIndex / CONST_DATA.SingLine_Grid_Count;

        if (objIndex - playerIndex <= Length && (objIndex - playerIndex) >= 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// 是否在预警范围--直接按距离
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="_value"></param>
    /// <returns></returns>
    public bool IsOverAlertRangeByPos(ObjectBase obj, float _value)
    {
        // Checks z only, so objects behind the player also return true.
        if (obj.thisT.position.z - GameManager.instance.playerParent.position.z <= _value)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 是否在预警范围--直接按距离
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="Length"></param>
    /// <returns></returns>
    public bool IsInAlertRangeByPos(ObjectBase obj, int Length)
    {
        // True only when the object is strictly between 0 and Length units ahead on z.
        if (obj.thisT.position.z - GameManager.instance.playerParent.position.z < Length)
        {
            if (obj.thisT.position.z - GameManager.instance.playerParent.position.z > 0)
            {
                return true;
            }
        }

        return false;
    }

    // ============================怪物预警===============================

    //获取指定数量怪物集团
    public List<Monster> GetTheMonsterInRange(int range)
    {
        List<Monster> _monster = new List<Monster>();
        // Returns at most range monsters, taken from the start of monsterGroup.
        for (int i = 0; i < range; i++)
        {
            if (i == monsterGroup.Count)
            {
                break;
            }
            _monster.Add(monsterGroup[i]);
        }

        return _monster;
    }

    //获取随机在前面的随机位置
    public Vector3 ReturnRandowPos(ObjectBase objBase, int range)
    {

        Vector3 _pos = objBase.thisT.position;
        // The integer Random.Range excludes its maximum. Example: range 2 gives x offsets -3 to 2
        // and z offsets -3 to -1, so the result is never ahead of the object.
        int _offset_x = UnityEngine.Random.Range(-range - 1, range + 1);
        int _offset_z = UnityEngine.Random.Range(-range - 1, 0);
        float _pos_x, _pos_y;
        _pos_y = _pos.y;
        _pos_x = _pos.x + _offset_x * 1;
        float _pos_z = _pos.z + _offset_z * 1;
        // Clamps x to the outermost grid columns.
        if (_pos_x < firstColumnX)
            _pos_x = firstColumnX;
        if (_pos_x > firstColumnX + CONST_DATA.SingLine_Grid_Count - 1)
        {
            _pos_x = firstColumnX + CONST_DATA.SingLine_Grid_Count - 1;
        }
        return new Vector3(_pos_x, _pos_y, _pos_z);

    }

    /// <summary>
    /// //获取boss的随机位置
    /// </summary>
    /// <param name="objBase"></param>
    /// <returns></returns>
    public Vector3 ReturnBossRandowPos(ObjectBase objBase)
    {

        Vector3 _pos = objBase.thisT.position;
        float _pos_x, _pos_y;
        // The float overload includes both ends, so x spans the full grid width; y and z are kept.
        _pos_x = UnityEngine.Random.Range(firstColumnX, firstColumnX + CONST_DATA.SingLine_Grid_Count - 1);
        _pos_y = _pos.y;
        float _pos_z = _pos.z;
        return new Vector3(_pos_x, _pos_y, _pos_z);
    }

    /*
 * _width ：X++1=width 横宽
 * _height :大于10暂无，小于1往前；大于1往后
 */
    public List<uint> CheckRange(ObjectBase objBase, int width, int height, bool isForward)
    {
        uint index = objBase.localIndex;
        uint forwardIndex;
        uint backIndex;

        List<uint> posLst = new List<uint>();

        forwardIndex = index + (uint)(height / width);
        backIndex = index - Math.Min(index, (uint)(height / width));

        if (((height / width) - (int)(height / width)) > 0)
        {
            backIndex++;
        }

        uint currLine = index / CONST_DATA.SingLine_Grid_Count;

        for (uint i = forwardIndex; i >= index; i--)
        {
            if (i / CONST_DATA.SingLine_Grid_Count == currLine)
            {
                forwardIndex = i;

                break;
            }
        }

        for (uint i = backIndex; i <= index; i++)
        {
            if (i / CONST_DATA.SingLine_Grid_Count == currLine)
            {
                backIndex = i;
                break;
            }
        }

        // Example: index N+1 with width 2 and height 3 gives span N to N+2. Forward, that yields
        // nine indices: each cell plus 0, N and 2N.
        for (uint i = backIndex; i <= forwardIndex; i++)
        {
            for (uint n = 0; n < height; n++)
            {
                if (isForward)
                {
                    uint forwardObj = i + CONST_DATA.SingLine_Grid_Count * n;

                    posLst.Add(forwardObj);
                }
                else
                {
                    if (i < CONST_DATA.SingLine_Grid_Count * n)
                        break;
                    uint backObj = i - CONST_DATA.SingLine_Grid_Count * n;
                    posLst.Add(backObj);
                }
            }
        }



        return posLst;
    }

    /// <summary>
    /// Builds the same index list as CheckRange and returns the local position of a random entry.
    /// An empty list, for example with height 0, makes posLst[0] throw.
    /// </summary>
    public Vector3 GetRandomPos(ObjectBase objBase, int width, int height, bool isForward)
    {
        uint index = objBase.localIndex;
        uint forwardIndex;
        uint backIndex;

        List<uint> posLst = new List<uint>();

        forwardIndex = index + (uint)(height / width);
        backIndex = index - Math.Min(index, (uint)(height / width));

        if (((height / width) - (int)(height / width)) > 0)
        {
            backIndex++;
        }

        uint currLine = index / CONST_DATA.SingLine_Grid_Count;

        for (uint i = forwardIndex; i >= index; i--)
        {
            if (i / CONST_DATA.SingLine_Grid_Count == currLine)
            {
                forwardIndex = i;

                break;
            }
        }

        for (uint i = backIndex; i <= index; i++)
        {
            if (i / CONST_DATA.SingLine_Grid_Count == currLine)
            {
                backIndex = i;
                break;
            }
        }

        for (uint i = backIndex; i <= forwardIndex; i++)
        {
            for (uint n = 0; n < height; n++)
            {
                if (isForward)
                {
                    uint forwardObj = i + CONST_DATA.SingLine_Grid_Count * n;

                    posLst.Add(forwardObj);
                }
                else
                {
                    if (i < CONST_DATA.SingLine_Grid_Count * n)
                        break;
                    uint backObj = i - CONST_DATA.SingLine_Grid_Count * n;
                    posLst.Add(backObj);
                }
            }
        }


        return GetObjPos(posLst[UnityEngine.Random.Range(0, posLst.Count)]);
    }

    /// <summary>
    /// gradList holds the column numbers 0 to N-1. floatList is a shared buffer that getSafePos and
    /// GetOutOfBulltePos return, so each call overwrites the previous result.
    /// </summary>
    List<int> gradList = new List<int>();
    List<float> floatList = new List<float>();

    void InitGradList()
    {
        gradList.Clear();
        for (int i = 0; i < CONST_DATA.SingLine_Grid_Count; i++)
        {
            gradList.Add(i);
        }
    }

    /// <summary>
    /// Reorders the caller's list in place by swapping pairs on localIndex and returns that same
    /// list. Example: localIndex order 1, 2 ends as 2, 1.
    /// </summary>
    public List<Monster> ReturnMonsterByPos(List<Monster> _monster)
    {
        for (int i = 0; i < _monster.Count; i++)
        {
            for (int j = _monster.Count - 1; j >= 0; j--)
            {
                Monster m = _monster[i];
                Monster k = _monster[j];
                if (k.localIndex < m.localIndex)
                {
                    _monster[i] = k;
                    _monster[j] = m;

                }
            }
        }

        return _monster;

    }

    /// <summary>
    /// Converts column numbers to world x through GetObjPos, so column c becomes c - 3.5.
    /// </summary>
    private List<float> getSafePos(List<int> _list)
    {
        floatList.Clear();
        if (_list.Count == 0)
        {
            return floatList;
        }

        for (int i = 0; i < _list.Count; i++)
        {
            floatList.Add(GetObjPos((uint)_list[i]).x);
        }

        return floatList;
    }

    #endregion

    /// <summary>
    /// 准备动作哦
    /// 物理运动--UI动画
    /// </summary>
    /// <param name="_obj"></param>
    /// <param name="_toPos"></param>
    /// <param name="_time"></param>
    /// <param name="_onComplete"></param>
    /// <returns></returns>
    public IEnumerator UIGameobjectCurveMove(GameObject _obj, Vector3 _toPos, float _time, Action _onComplete)
    {
        // Moves along an arc around a point 1 unit in -x from the midpoint, so the path bends
        // toward +x. Vector3.Slerp clamps t, so the last frame lands exactly on _toPos. A _time of
        // zero or less skips the loop and calls _onComplete at once.
        float mTime = 0;
        Vector3 center = Vector3.zero;
        Vector3 riseRelCenter = Vector3.zero;
        Vector3 setRelCenter = Vector3.zero;

        Vector3 fromPos = _obj.transform.position;
        while (mTime < _time)
        {

            mTime += Time.deltaTime;

            center = (fromPos + _toPos) * 0.5f;
            center -= new Vector3(1f,0,0);
            riseRelCenter = fromPos - center;
            setRelCenter = _toPos - center;
            _obj.transform.position = Vector3.Slerp(riseRelCenter, setRelCenter, mTime / _time);
            _obj.transform.position += center;

            yield return 0;
        }
        if (_onComplete != null)
        {
            _onComplete();
        }
    }

    /// <summary>
    /// 弧物理移动---3d
    /// </summary>
    /// <param name="_obj"></param>
    /// <param name="_toPos"></param>
    /// <param name="_time"></param>
    /// <returns></returns>
    public IEnumerator GameobjectCurveMove(GameObject _obj, Vector3 _toPos, float _time)
    {
        // Same arc motion with the center 2 units below the midpoint, so the path rises. It has no
        // completion callback.
        float mTime = 0;
        Vector3 center = Vector3.zero;
        Vector3 riseRelCenter = Vector3.zero;
        Vector3 setRelCenter = Vector3.zero;

        Vector3 fromPos = _obj.transform.position;
        while (mTime < _time)
        {
           
            mTime += Time.deltaTime;

            center = (fromPos + _toPos) *0.5f;
            center -= new Vector3(0,2f,0);
            riseRelCenter = fromPos - center;
            setRelCenter = _toPos - center;
            _obj.transform.position = Vector3.Slerp(riseRelCenter, setRelCenter, mTime / _time);
            _obj.transform.position += center;
         
            yield return 0;
        }
    }

    //找到不包含子弹的坐标
    public List<float> GetOutOfBulltePos()
    {

        // Restores the full column list before removing the columns covered by bullets.
        InitGradList();

        //得到除了子弹经过的列以外的列表
        List<int> _list = new List<int>();
        // Each bullet covers column ± hitWidth/2, widened by one toward the side its x is offset
        // from the cell center, then clamped to columns 0–6. Example: hitWidth 3 at column 2,
        // slightly left of center, gives columns 0–3.
        for (int i = 0; i < BullteManager.monsterBulltes.Count; i++)
        {
            int _index = 0;
            Bullte _bullte = BullteManager.monsterBulltes[i];
            if (_bullte == null)
            {
                Debug.Log("bulltes is null...");
                continue;
            }

            Vector3 bulltePos = _bullte.bullteCtrl.transform.position;
            _index = (int)GetObjIndex(bulltePos);
            int column = _index % CONST_DATA.SingLine_Grid_Count;
            // The cast truncates toward zero, so a width of 2.7 gives 2, and anything below 1 is
            // raised to 1.
            int hitWidth = (int)(_bullte.hitWidth / 1f);
            if (hitWidth < 1)
            {
                hitWidth = 1;
            }

            //子弹覆盖的列范围
            int left = column - hitWidth / 2;
            if (bulltePos.x < GetObjPos((uint)_index).x)
            {
                left--;
            }
            if (left < 0)
            {
                left = 0;
            }
            int right = column + hitWidth / 2;
            if (bulltePos.x > GetObjPos((uint)_index).x)
            {
                right++;
            }
            if (right > 6)
            {
                right = 6;
            }
            for (int n = left; n <= right; n++)
            {
                _list.Add(n);
            }
        }

        for (int i = 0; i < _list.Count; i++)
        {
            if (gradList.Contains(_list[i]))
            {
                gradList.Remove(_list[i]);
            }
        }

        // Converts the uncovered columns into x positions in floatList, which is the list this
        // method returns.
        getSafePos(gradList);
        return floatList;
    }
}
