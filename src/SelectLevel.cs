/*
 * Scrolls the level map sideways. DragMap adds each horizontal drag in pixels to an offset clamped
 * to between -mapLength and 0, and MoveMap places the camera and every level button from that
 * offset. InitSeletMap must run after mapItemObjs is set; it records the buttons' start positions
 * only on its first call.
 */
using UnityEngine;

/// <summary>
/// 关卡地图：拖动时横向移动地图相机，关卡按钮跟着地图移动
/// </summary>
public class SelectLevel : MonoBehaviour {

	public Camera mapCamera;//地图相机
	public Transform cameraTargetPos;//相机在地图起点的位置
	public float mapLength = 2000f;//可拖动的长度（像素）
	public float pixelToWorld = 0.01f;//拖动一像素相机移动的距离

	[HideInInspector]
	public GameObject[] mapItemObjs;//关卡按钮（BattleMapUI设置）

	private Vector3[] itemPos;//关卡按钮在起点时的位置
	private float offset;//已拖动的距离（像素，向左为负）

	public void InitSeletMap(){
		if(itemPos == null){
			itemPos = new Vector3[mapItemObjs.Length];
			for(int i = 0; i < mapItemObjs.Length; i++) itemPos[i] = mapItemObjs[i].transform.localPosition;
		}
		offset = 0;
		MoveMap();
		foreach(GameObject obj in mapItemObjs) obj.transform.localScale = Vector3.one;
	}

	public void DragMap(GameObject go, Vector2 delta){
		// E.g. an offset of -1990 plus a drag of -30 clamps to -2000.
		offset = Mathf.Clamp(offset + delta.x, -mapLength, 0);
		MoveMap();
	}

	private void MoveMap(){
		mapCamera.transform.position = cameraTargetPos.position - cameraTargetPos.right * offset * pixelToWorld;
		for(int i = 0; i < mapItemObjs.Length; i++) mapItemObjs[i].transform.localPosition = itemPos[i] + new Vector3(offset, 0, 0);
	}
}
