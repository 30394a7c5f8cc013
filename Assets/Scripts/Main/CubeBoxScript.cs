using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

using Object = UnityEngine.Object;

[Serializable]
public class CubeBoxScript : MonoBehaviour
{
	private Transform atransform;
	public Transform group;
	public Transform quad_block;
	public Transform light_block;
	public Camera cam;
	public Camera background_cam;
	public Transform background_plane;
	public Text timeText;
	public Text minesText;
	public Text mapInfoText;
	public Canvas gameOverCanvas;
	private int autoOpenCount = 0;
	private int openedBlocksCount = 0;
	private readonly int MAP_STATUS_DESTROYED = -1;
	private readonly int MAP_STATUS_UNOPENED = 0;
	private readonly int MAP_STATUS_TARGET = 1;
	private readonly int MAP_STATUS_NUMBER = 2;
	private readonly int BLOCK_STATUS_NORMAL = 0;
	private readonly int BLOCK_STATUS_MARKED = 1;
	private readonly int BLOCK_STATUS_SELECTED = 2;
	public int[,,] map;
	public Text debugText;
	public Material[] materials = new Material[10],
					transparent_materials = new Material[9],
					selected_materials = new Material[9];
	private ManagerScript manager;
	private SettingsScript settingsManager;
	private int map_size;
	private float mine_rate;
	private int target_count;
	private int nokori_target_count;
	private int suitei_nokori_target_count;
	private Rect gui_rect;
	private float scWidth = Screen.width, scHeight = Screen.height;
	private float guiUnitSize = Screen.width / 100f;
	private Queue autoOpenQueue = new Queue();
	public float fling_brake = 0.8f;
	private Vector3 fling_energy;
	private bool fling_flag = false;
	private Vector3 rotate3 = new Vector3();
	private bool tap_flag = false;
	private float tap_began_time;
	private bool xy_rotate_flag = false;
	private Vector2 last_pos = new Vector2();
	private Vector2 last_delta = new Vector2();
	private bool z_rotate_flag = false;
	private float last_angle;
	private float last_delta_angle;
	private bool pinch_flag = false;
	private float last_distance;
	private bool move_flag = false;
	private Vector2[] last_double_pos;
	private List<GameObject> destroy_queue = new List<GameObject>();
	public float ROTATE_POWER_RATE = 0.1f;
	public float Z_ROTATE_POWER_RATE = 10;
	public float ROTATE_FLING_POWER_RATE = 1;
	public float CAMERA_ZOOM_POWER_RATE = 0.05f;
	public float CAMERA_XY_TRANSLATE_POWER_RATE = 0.01f;
	public float LONG_TAP_TIME_THRESHOLD = 0.5f;
	public float XY_ROTATE_THRESHOLD = 20;
	public float XY_ROTATE_FLING_THRESHOLD = 20;
	public int Z_ROTATE_THRESHOLD = 3;
	public int Z_ROTATE_FLING_THRESHOLD = 5;
	public int PINCH_DISTANCE_THRESHOLD = 25;
	public int CAMERA_XY_TRANSLATE_THRESHOLD = 10;
	readonly Hashtable thresholds = new Hashtable() {
		{ "sharp_xy_rotate", 5 },
		{ "sharp_xy_rotate_fling", 5 },
		{ "sharp_z_rotate", 2 },
		{ "sharp_z_rotate_fling", 3 },
		{ "sharp_pinch_distance", 15 },
		{ "sharp_camera_xy_translate", 5 },
		
		{ "normal_xy_rotate", 20 },
		{ "normal_xy_rotate_fling", 20 },
		{ "normal_z_rotate", 3 },
		{ "normal_z_rotate_fling", 5 },
		{ "normal_pinch_distance", 25 },
		{ "normal_camera_xy_translate", 10 },
		
		{ "blunt_xy_rotate", 50 },
		{ "blunt_xy_rotate_fling", 50 },
		{ "blunt_z_rotate", 5 },
		{ "blunt_z_rotate_fling", 7 },
		{ "blunt_pinch_distance", 35 },
		{ "blunt_camera_xy_translate", 15 }
	};
	public bool mouse_emu = true;
	
	public void Start ()
	{
		logging ("Start()", 2);
		manager = (ManagerScript)FindObjectOfType (typeof(ManagerScript));
		settingsManager = (SettingsScript)FindObjectOfType (typeof(SettingsScript));
		settingsManager.loadSettings ();
		map_size = Convert.ToInt32 (settingsManager.values ["map_size"]);
		mine_rate = Convert.ToSingle (settingsManager.values ["mine_rate"]);
		target_count = Mathf.RoundToInt (map_size * map_size * map_size * (mine_rate / 100));
		if (target_count >= map_size * map_size * map_size)
						target_count = map_size * map_size * map_size - 1;
		if (target_count <= 0)
						target_count = 1;
		nokori_target_count = target_count;
		suitei_nokori_target_count = target_count;
		timeText.text = "---";
		updateMinesText ();
		mapInfoText.text = string.Empty + map_size + "x" + map_size + "x" + map_size + " (" + mine_rate + "%)";
		LONG_TAP_TIME_THRESHOLD = int.Parse (string.Empty + settingsManager.values ["control_long_tap"]) / 1000.0f;
		object flick_sensitivity = settingsManager.values ["control_flick_sensitivity"];
		if (object.Equals (flick_sensitivity, settingsManager.FLICK_SENSITIVITY_SHARP)) {
			XY_ROTATE_THRESHOLD = Convert.ToSingle (thresholds ["sharp_xy_rotate"]);
			XY_ROTATE_FLING_THRESHOLD = Convert.ToSingle (thresholds ["sharp_xy_rotate_fling"]);
			Z_ROTATE_THRESHOLD = (int)thresholds ["sharp_z_rotate"];
			Z_ROTATE_FLING_THRESHOLD = (int)thresholds ["sharp_z_rotate_fling"];
			PINCH_DISTANCE_THRESHOLD = (int)thresholds ["sharp_pinch_distance"];
			CAMERA_XY_TRANSLATE_THRESHOLD = (int)thresholds ["sharp_camera_xy_translate"];
		} else if (object.Equals (flick_sensitivity, settingsManager.FLICK_SENSITIVITY_NORMAL)) {
			XY_ROTATE_THRESHOLD = Convert.ToSingle (thresholds ["normal_xy_rotate"]);
			XY_ROTATE_FLING_THRESHOLD = Convert.ToSingle (thresholds ["normal_xy_rotate_fling"]);
			Z_ROTATE_THRESHOLD = (int)thresholds ["normal_z_rotate"];
			Z_ROTATE_FLING_THRESHOLD = (int)thresholds ["normal_z_rotate_fling"];
			PINCH_DISTANCE_THRESHOLD = (int)thresholds ["normal_pinch_distance"];
			CAMERA_XY_TRANSLATE_THRESHOLD = (int)thresholds ["normal_camera_xy_translate"];
		} else if (object.Equals (flick_sensitivity, settingsManager.FLICK_SENSITIVITY_BLUNT)) {
			XY_ROTATE_THRESHOLD = Convert.ToSingle (thresholds ["blunt_xy_rotate"]);
			XY_ROTATE_FLING_THRESHOLD = Convert.ToSingle (thresholds ["blunt_xy_rotate_fling"]);
			Z_ROTATE_THRESHOLD = (int)thresholds ["blunt_z_rotate"];
			Z_ROTATE_FLING_THRESHOLD = (int)thresholds ["blunt_z_rotate_fling"];
			PINCH_DISTANCE_THRESHOLD = (int)thresholds ["blunt_pinch_distance"];
			CAMERA_XY_TRANSLATE_THRESHOLD = (int)thresholds ["blunt_camera_xy_translate"];
		}
		
		makeBlocks ();
		//Ignore reset area
		gui_rect = new Rect (0, (scHeight - 35 * guiUnitSize), scWidth, 35 * guiUnitSize);
		
		Vector3 block_lossy_scale = quad_block.lossyScale;
		float sch = Screen.height, scw = Screen.width;
		float x = block_lossy_scale.x * map_size / 2;
		float dist = Mathf.Abs (cam.gameObject.transform.position.z) - x;
		float f = Mathf.Atan2 ((x + x / 5) * (sch / scw), dist) * Mathf.Rad2Deg * 2;
		cam.fieldOfView = f;
		x = background_plane.lossyScale.x * 10 / 2;
		dist = Mathf.Abs (background_cam.transform.position.z - background_plane.position.z);
		f = Mathf.Atan2 (x, dist) * Mathf.Rad2Deg * 2;
		background_cam.fieldOfView = f;
	}

	public virtual void setTapFlag (bool b)
	{
		logging ("setTapFlag(" + b + ")", 2);
		tap_flag = b;
	}
	
	public void Update ()
	{
		logging ("start Update()", 4);
		if (manager.timer_status == manager.TIMER_STATUS_START) {
			int time = Mathf.FloorToInt (Time.time - manager.timer_origin);
			timeText.text = string.Empty + time;
		}
		if (mouse_emu && Input.touchCount == 0) {
			Vector3 mouse_pos = Input.mousePosition;
			Ray ray = cam.ScreenPointToRay (mouse_pos);
			RaycastHit hit = default(RaycastHit);
			Vector3 block_pos = default(Vector3);
			GameObject hit_obj = null;
			if (Input.GetMouseButtonDown (0)) {
				Debug.Log ("Ignore recet: \n" + gui_rect);
				Debug.Log ("Clicked pos(wld): " + mouse_pos);
				Debug.Log ("Clicked pos(sc): " + new Vector2 (mouse_pos.x, scHeight - mouse_pos.y));
				Debug.Log (gui_rect.Contains (new Vector2 (mouse_pos.x, scHeight - mouse_pos.y)));
				if (Physics.Raycast (ray, out hit, Mathf.Infinity)) {
					hit_obj = hit.collider.gameObject;
					if (hit_obj.tag == "UnopenedBlock") {
						block_pos = getBlockPosition (hit_obj);
						autoOpenBlock ((int)block_pos.x, (int)block_pos.y, (int)block_pos.z);
					} else if (hit_obj.tag == "TargetBlock") {
						block_pos = getBlockPosition (hit_obj);
						destroyBlockWithAnimation (hit_obj);
						updateAroundBlocks ((int)block_pos.x, (int)block_pos.y, (int)block_pos.z);
					} else if (hit_obj.tag == "MarkedBlock") {
						block_pos = getBlockPosition (hit_obj);
						if (map [(int)block_pos.x, (int)block_pos.y, (int)block_pos.z] == MAP_STATUS_TARGET) {
							destroyBlockWithAnimation (hit_obj);
							updateAroundBlocks ((int)block_pos.x, (int)block_pos.y, (int)block_pos.z);
							nokori_target_count--;
							if (nokori_target_count <= 0)
								GameClear ();
						} else {
							openBlock ((int)block_pos.x, (int)block_pos.y, (int)block_pos.z);
						}
					} else if (hit_obj.tag == "NumberBlock" || hit_obj.tag == "TransparentNumberBlock") {
						block_pos = getBlockPosition (hit_obj);
						openAroundBlocks ((int)block_pos.x, (int)block_pos.y, (int)block_pos.z);
						Vector3 hit_point_obj_cord = (hit_obj.transform.InverseTransformPoint (hit.point));
						int axis = 0;
						float length = Mathf.Abs (hit_point_obj_cord.x);
						if (Mathf.Abs (hit_point_obj_cord.y) > length) {
							length = Mathf.Abs (hit_point_obj_cord.y);
							axis = 1;
						} 
						if (Mathf.Abs (hit_point_obj_cord.z) > length) {
							axis = 2;
						}
						switch (axis) {
						case 0:
							Debug.Log ("x axis (YZ plane) hit!");
							break;
						case 1:
							Debug.Log ("y axis (XZ plane) hit!");
							break;
						case 2:
							Debug.Log ("z axis (XY plane) hit");
							break;
						}
					}
				}
			}
			if (Input.GetMouseButtonDown (1)) {
				if (Physics.Raycast (ray, out hit, Mathf.Infinity)) {
					hit_obj = hit.collider.gameObject;
					switch (hit_obj.tag) {
					case "UnopenedBlock":
						markingBlock (hit_obj);
						break;
					case "MarkedBlock":
						unmarkingBlock (hit_obj);
						break;
					case "NumberBlock":
						destroyBlockWithAnimation (hit_obj);
						block_pos = getBlockPosition (hit_obj);
						updateBlock ((int)block_pos.x, (int)block_pos.y, (int)block_pos.z);
						break;
					case "TransparentNumberBlock":
						destroyBlockWithAnimation (hit_obj);
						block_pos = getBlockPosition (hit_obj);
						updateBlock ((int)block_pos.x, (int)block_pos.y, (int)block_pos.z);
						break;
					}
				}
			}
		}
		
		//ブロック破壊アニメーションの終了確認、待ち行列処理
		if (destroy_queue.Count > 0) {
			for (int i = 0; i < destroy_queue.Count; i ++) {
				GameObject block = destroy_queue [i] as GameObject;
				if (block == null)
					destroy_queue.RemoveAt (i);
				else if (block.GetComponent<Animation>() != null) {
					if (!block.GetComponent<Animation>().isPlaying) {
						logging ("Queue destroy. i: " + i + ", block.tag: " + block.tag);
						destroyBlock (block);
						logging ("Queue remove at (" + i + ")");
						destroy_queue.RemoveAt (i);
						logging ("ok.");
					}
				}
			}
		}
		
		//フリック減速
		if (fling_flag) {
			rotate3.x = fling_energy.y * -1;
			rotate3.y = fling_energy.x;
			rotate3.z = fling_energy.z * -1;
			transform.Rotate (ROTATE_POWER_RATE * rotate3);
			fling_energy *= Mathf.Pow (0.02f, Time.deltaTime);

			//reset
			if (Mathf.Abs (fling_energy.x) <= 0.5f)
				fling_energy.x = 0;
			if (Mathf.Abs (fling_energy.y) <= 0.5f)
				fling_energy.y = 0;
			if (Mathf.Abs (fling_energy.z) <= 0.5f)
				fling_energy.z = 0;
			if (fling_energy.x == 0 && fling_energy.y == 0 && fling_energy.z == 0)
				fling_flag = false;
		}
		
		if ((fling_flag == false && Input.touchCount == 0) && (destroy_queue.Count == 0 && autoOpenQueue.Count == 0))
			Application.targetFrameRate = 30;
		else
			Application.targetFrameRate = -1;
		
		//自動開き可能ブロック処理
		if (autoOpenQueue.Count > 0) {
			for (int j = 0; j < 3; j++) {
				if (autoOpenQueue.Count == 0) {
					break;
				}
				logging ("Queue is not empty.", 1);
				Vector3 pos = (Vector3)autoOpenQueue.Dequeue ();
				autoOpenBlock ((int)pos.x, (int)pos.y, (int)pos.z);
			}
			logging ("autoOpenQueue count: " + autoOpenQueue.Count, 1);
		}
		
		Vector2 delta = new Vector2 ();
		if (manager.play_status != manager.PLAY_STATUS_PAUSED) {
			if (Input.touchCount == 1) {
				Touch touch = Input.GetTouch (0);
				Vector2 pos = touch.position;
				if (tap_flag && Time.time - tap_began_time > LONG_TAP_TIME_THRESHOLD && manager.play_status == manager.PLAY_STATUS_PLAYING && map != null) {
					RaycastHit hit = default(RaycastHit);
					Ray ray = default(Ray);
					GameObject hit_obj = null;
					ray = cam.ScreenPointToRay (new Vector3 (pos.x, pos.y));
					if (Physics.Raycast (ray, out hit, Mathf.Infinity)) {
						hit_obj = hit.collider.gameObject;
						logging ("Long Tap! hit_obj.tag: " + hit_obj.tag);
						switch (hit_obj.tag) {
						case "UnopenedBlock":
							markingBlock (hit_obj);
							if (Convert.ToBoolean (settingsManager.values ["control_long_tap_vibration"]))
								VibrateScript.vibrate (25);
							break;
						case "MarkedBlock":
							unmarkingBlock (hit_obj);
							if (Convert.ToBoolean (settingsManager.values ["control_long_tap_vibration"]))
								VibrateScript.vibrate (25);
							break;
						case "NumberBlock":
							selectBlock (hit_obj);
							if (Convert.ToBoolean (settingsManager.values ["control_long_tap_vibration"]))
								VibrateScript.vibrate (25);
							break;
						case "SelectedNumberBlock":
							unselectBlock (hit_obj);
							if (Convert.ToBoolean (settingsManager.values ["control_long_tap_vibration"]))
								VibrateScript.vibrate (25);
							break;
						case "dummy":
							Handheld.Vibrate ();
							break;
						}
					}
					tap_flag = false;
				}
				switch (touch.phase) {
				case TouchPhase.Began:
					if (!gui_rect.Contains (new Vector2 (pos.x, scHeight - pos.y)))
						tap_flag = true;
					logging ("Tap began!!!");
					tap_began_time = Time.time;
					fling_energy = new Vector3 (0, 0, 0);
					last_pos = pos;
					last_delta = new Vector2 (0, 0);
					break;
				case TouchPhase.Moved:
					delta = last_pos - pos;
					if (xy_rotate_flag) {
						rotate3 = new Vector3 (0, 0, 0);
						rotate3.x = delta.y * -1;
						rotate3.y = delta.x;
						switch (manager.drag_operation_mode) {
						case 0:
							transform.Rotate (ROTATE_POWER_RATE * rotate3);
							break;
						case 1:
							cam.transform.Translate (new Vector3 (delta.x, delta.y, 0) * CAMERA_XY_TRANSLATE_POWER_RATE);
							break;
						case 2:
							cam.fieldOfView = cam.fieldOfView - delta.y * CAMERA_ZOOM_POWER_RATE;
							if (cam.fieldOfView < 1)
								cam.fieldOfView = 1;
							if (cam.fieldOfView > 179)
								cam.fieldOfView = 179;
							break;
						}
						last_delta = delta;
						last_pos = pos;
					} else {
						if (delta.magnitude > XY_ROTATE_THRESHOLD) {
							xy_rotate_flag = true;
							tap_flag = false;
							last_delta = delta;
							last_pos = pos;	
						}
					}
					break;
				case TouchPhase.Ended:
					xy_rotate_flag = false;
					if (tap_flag && manager.play_status == manager.PLAY_STATUS_PLAYING) {
						RaycastHit hit = default(RaycastHit);
						Ray ray = default(Ray);
						GameObject hit_obj = null;
						ray = cam.ScreenPointToRay (new Vector3 (pos.x, pos.y));
						if (Physics.Raycast (ray, out hit, Mathf.Infinity)) {
							Vector3 block_pos = default(Vector3);
							hit_obj = hit.collider.gameObject;
							if (hit_obj.tag == "UnopenedBlock") {
								block_pos = getBlockPosition (hit_obj);
								autoOpenBlock ((int)block_pos.x, (int)block_pos.y, (int)block_pos.z);
							}
							if (hit_obj.tag == "MarkedBlock" && touch.tapCount == 2) {
								block_pos = getBlockPosition (hit_obj);
								if (map [(int)block_pos.x, (int)block_pos.y, (int)block_pos.z] == MAP_STATUS_TARGET) {
									destroyBlockWithAnimation (hit_obj);
									updateAroundBlocks ((int)block_pos.x, (int)block_pos.y, (int)block_pos.z);
									nokori_target_count--;
									if (nokori_target_count <= 0)
										GameClear ();
								} else {
									hit_obj.transform.GetComponent<Renderer>().material = materials [13];
									GameOver ();		
								}
							}
							if (hit_obj.tag == "NumberBlock" || hit_obj.tag == "SelectedNumberBlock") {
								switch (touch.tapCount) {
								case 1:
									block_pos = getBlockPosition (hit_obj);
									Vector3 hit_point_obj_cord = (hit_obj.transform.InverseTransformPoint (hit.point));
									int axis = 0;
									float length = Mathf.Abs (hit_point_obj_cord.x);
									if (Mathf.Abs (hit_point_obj_cord.y) > length) {
										length = Mathf.Abs (hit_point_obj_cord.y);
										axis = 1;
									} 
									if (Mathf.Abs (hit_point_obj_cord.z) > length) {
										axis = 2;
									}
									switch (axis) {
									case 0:
										Debug.Log ("x axis (YZ plane) hit!");
										openAroundBlocksYZ ((int)block_pos.x, (int)block_pos.y, (int)block_pos.z);
										break;
									case 1:
										Debug.Log ("y axis (XZ plane) hit!");
										openAroundBlocksXZ ((int)block_pos.x, (int)block_pos.y, (int)block_pos.z);
										break;
									case 2:
										Debug.Log ("z axis (XY plane) hit");
										openAroundBlocksXY ((int)block_pos.x, (int)block_pos.y, (int)block_pos.z);
										break;
									}
									break;
								case 2:
									switch (hit_obj.tag) {
									case "SelectedNumberBlock":
										destroyBlockWithAnimation (hit_obj);
										break;
									case "NumberBlock":
										destroyBlockWithAnimation (hit_obj);
										break;
									}
									break;
								}
							}
						}
						tap_flag = false;
					}

					if (manager.drag_operation_mode == 0 && last_delta.magnitude > XY_ROTATE_FLING_THRESHOLD) {
						fling_energy = last_delta * ROTATE_FLING_POWER_RATE;
						fling_flag = true;
						logging ("Fling! last_delta.magnitude: " + last_delta.magnitude);
					}
					break;
				}
			} else if (Input.touchCount == 2) {
				Touch touch1 = Input.GetTouch (0);
				Touch touch2 = Input.GetTouch (1);
				Vector2 delta_pos = touch1.position - touch2.position;
				float angle = Mathf.Atan2 (delta_pos.x, delta_pos.y) * Mathf.Rad2Deg;
				float distance = delta_pos.magnitude;
				if (touch1.phase == TouchPhase.Began || touch2.phase == TouchPhase.Began) {
					last_angle = angle;
					last_distance = distance;
					last_delta_angle = 0;
					last_double_pos = new Vector2[2];
					last_double_pos [0] = touch1.position;
					last_double_pos [1] = touch2.position;
					tap_flag = false;
					xy_rotate_flag = false;
					fling_flag = false;
				}
				if (touch1.phase == TouchPhase.Moved || touch2.phase == TouchPhase.Moved) {
					float delta_angle = angle - last_angle;
					if (Mathf.Abs (delta_angle) > 180)
						delta_angle = delta_angle > 0 ? delta_angle - 360 : delta_angle + 360;
					if (z_rotate_flag) {
						rotate3 = new Vector3 (0, 0, 0);
						rotate3.z = delta_angle * -1 * Z_ROTATE_POWER_RATE;
						transform.Rotate (ROTATE_POWER_RATE * rotate3);
						last_angle = angle;
					} else {
						if (Mathf.Abs (delta_angle) > Z_ROTATE_THRESHOLD) {
							z_rotate_flag = true;
							xy_rotate_flag = true;
						}
					}
					last_delta_angle = delta_angle;
					float delta_distance = distance - last_distance;
					if (pinch_flag) {
						cam.fieldOfView = cam.fieldOfView - delta_distance * CAMERA_ZOOM_POWER_RATE;
						if (cam.fieldOfView < 1)
							cam.fieldOfView = 1;
						if (cam.fieldOfView > 179)
							cam.fieldOfView = 179;
						last_distance = distance;
					} else {
						if (Mathf.Abs (delta_distance) > PINCH_DISTANCE_THRESHOLD)
							pinch_flag = true;
					}
					var double_pos_delta = new Vector2[2];
					double_pos_delta [0] = touch1.position - last_double_pos [0];
					double_pos_delta [1] = touch2.position - last_double_pos [1];
					if (move_flag) {
						Vector2 average_delta_pos = (double_pos_delta [0] + double_pos_delta [1]) / -2;
						cam.transform.Translate (new Vector3 (average_delta_pos.x, average_delta_pos.y, 0) * CAMERA_XY_TRANSLATE_POWER_RATE);
						last_double_pos [0] = touch1.position;
						last_double_pos [1] = touch2.position;
					} else {
						if (((double_pos_delta [0] + double_pos_delta [1]) / 2).magnitude > CAMERA_XY_TRANSLATE_THRESHOLD)
							move_flag = true;
					}
				}
				if (touch1.phase == TouchPhase.Ended || touch2.phase == TouchPhase.Ended) {
					z_rotate_flag = false;
					pinch_flag = false;
					move_flag = false;
					if (touch1.phase == TouchPhase.Ended)
						last_pos = touch2.position;
					else
						last_pos = touch1.position;
					if (Mathf.Abs (last_delta_angle) >= Z_ROTATE_FLING_THRESHOLD) {
						fling_energy.x = 0;
						fling_energy.y = 0;
						fling_energy.z = last_delta_angle * ROTATE_FLING_POWER_RATE * Z_ROTATE_POWER_RATE;
						fling_flag = true;
					}
				}
			}
		} else {
			tap_flag = false;
		}
	}
	
	public virtual void logging (string message, int id)
	{ 
		switch (id) {
		case 0:
				#if !LOGGING_ALL_DISABLE && LOGGING_0
					Debug.Log (message);
		#endif
			break;
		case 1:
				#if !LOGGING_ALL_DISABLE && LOGGING_1
					Debug.Log (message);
		#endif
			break;
		case 2:
				#if !LOGGING_ALL_DISABLE && LOGGING_2
					Debug.Log (message);
		#endif
			break;
		case 3:
				#if !LOGGING_ALL_DISABLE && LOGGING_3
					Debug.Log (message);
		#endif
			break;
		case 4:
				#if !LOGGING_ALL_DISABLE && LOGGING_4
					Debug.Log (message);
		#endif
			break;
		case 5:
				#if !LOGGING_ALL_DISABLE && LOGGING_5
					Debug.Log (message);
		#endif
			break;
		}
	}
	
	public virtual void logging (string message)
	{
		logging (message, 0);
	}
	
	public virtual void setBlockMaterial (GameObject block, string part, int num)
	{
		logging ("setBlockMaterial(block," + part + "," + num + ")", 3);
		Transform part_transform = block.transform.Find (part);
		if (part_transform.GetComponent<Renderer>() != null)
			if (block.tag == "NumberBlock")
				part_transform.GetComponent<Renderer>().material = materials [num];
			else if (block.tag == "SelectedNumberBlock")
				part_transform.GetComponent<Renderer>().material = selected_materials [num];
	}
	public virtual void setBlockMaterialXY (GameObject block, int num)
	{
		logging ("setBlockMaterialXY(block," + num + ")", 3);
		setBlockMaterial (block, "Front", num);
		setBlockMaterial (block, "Back", num);
	}
	public virtual void setBlockMaterialXZ (GameObject block, int num)
	{
		logging ("setBlockMaterialXZ(block," + num + ")", 3);
		setBlockMaterial (block, "Top", num);
		setBlockMaterial (block, "Bottom", num);
	}
	public virtual void setBlockMaterialYZ (GameObject block, int num)
	{
		logging ("setBlockMaterialYZ(block," + num + ")", 3);
		setBlockMaterial (block, "Right", num);
		setBlockMaterial (block, "Left", num);
	}
	public virtual void setBlockMaterialAll (GameObject block, int num)
	{
		logging ("setBlockMaterialAll(block," + num + ")", 3);
		setBlockMaterial (block, "Top", num);
		setBlockMaterial (block, "Left", num);
		setBlockMaterial (block, "Right", num);
		setBlockMaterial (block, "Front", num);
		setBlockMaterial (block, "Back", num);
		setBlockMaterial (block, "Bottom", num);
	}
	public virtual void updateMinesText ()
	{
		logging ("updateMinesText()", 2);
		minesText.text = string.Empty + suitei_nokori_target_count;
	}
	public virtual void markingBlock (GameObject block)
	{
		logging ("markingBlock(block)", 2);
		if (block.tag != "UnopenedBlock")
						return;
		Transform block_transform = block.transform;
		if (block_transform.GetComponent<Renderer>() != null) {
			block.transform.GetComponent<Renderer>().material = materials [9];
			block.tag = "MarkedBlock";
			suitei_nokori_target_count--;
			updateMinesText ();
		}
	}
	public virtual void unmarkingBlock (GameObject block)
	{
		logging ("unmarkingBlock(block)", 2);
		if (block.tag != "MarkedBlock")
						return;
		Transform block_transform = block.transform;
		if (block_transform.GetComponent<Renderer>() != null) {
			block.transform.GetComponent<Renderer>().material = materials [10];
			block.tag = "UnopenedBlock";
			suitei_nokori_target_count++;
			updateMinesText ();
		}
	}
	public virtual void selectBlock (GameObject block)
	{
		logging ("selectBlock(block)", 2);
		if (block.tag != "NumberBlock")
						return;
		block.tag = "SelectedNumberBlock";
		Vector3 pos = getBlockPosition (block);
		updateBlock ((int)pos.x, (int)pos.y, (int)pos.z);
	}
	public virtual void unselectBlock (GameObject block)
	{
		logging ("unselectBlock(block)", 2);
		if (block.tag != "SelectedNumberBlock")
						return;
		block.tag = "NumberBlock";
		Vector3 pos = getBlockPosition (block);
		updateBlock ((int)pos.x, (int)pos.y, (int)pos.z);
	}
	public virtual int getTargetBlocksCountXY (int x, int y, int z)
	{
		logging ("getTargetBlockCountXY(" + x + "," + y + "," + z + ")", 2);
		int count = 0;
		for(int i = -1; i <= 1; i++)
			for(int j = -1; j <= 1; j++) {
				if (i == 0 && j == 0)
					continue;
				if (!isCorrectPosition (x, y, z, i, j, 0))
					continue;
				if (map [x + i, y + j, z] == MAP_STATUS_TARGET)
					count++;
			}
		return count;
	}
	public virtual int getTargetBlocksCountXZ (int x, int y, int z)
	{
		logging ("getTargetBlocksCountXZ(" + x + "," + y + "," + z + ")", 2);
		int count = 0;
		for(int i = -1; i <= 1; i++)
			for(int j = -1; j <= 1; j++) {
				if (i == 0 && j == 0)
					continue;
				if (!isCorrectPosition (x, y, z, i, 0, j))
					continue;
				if (map [x + i, y, z + j] == MAP_STATUS_TARGET)
					count++;
			}
		return count;
	}

	public virtual int getTargetBlocksCountYZ (int x, int y, int z)
	{
		logging ("getTargetBlocksCountYZ(" + x + "," + y + "," + z + ")", 2);
		int count = 0;
		for(int i = -1; i <= 1; i++)
			for(int j = -1; j <= 1; j++) {
				if (i == 0 && j == 0)
					continue;
				if (!isCorrectPosition (x, y, z, 0, i, j))
					continue;
				if (map [x, y + i, z + j] == MAP_STATUS_TARGET)
					count++;
			}
		return count;
	}
	
	public virtual void makeMap (int sx, int sy, int sz)
	{
		logging ("makeMap(" + sx + "," + sy + "," + sz + ")", 2);
		int[,,] fmap = new int[map_size, map_size, map_size];
		int x = default(int);
		int y = default(int);
		int z = default(int);
		int rx = default(int);
		int ry = default(int);
		int rz = default(int);
		int temp = default(int);
		int count = default(int);
		#region Put Targets
		Debug.Log ("ターゲットの配置を開始しました");
		count = 0;
		for (x = 0; x < map_size; x++) {
			for (y = 0; y < map_size; y++) {
				for (z = 0; z < map_size; z++) {
					if (x == 0 && y == 0 && z == 0)
						continue;
					if (count >= target_count)
						break;
					fmap [x, y, z] = MAP_STATUS_TARGET;
					count++;
				}
			}
		}
		for (x = 0; x < map_size; x++) {
			for (y = 0; y < map_size; y++) {
				for (z = 0; z < map_size; z++) {
					if (x == 0 && y == 0 && z == 0)
						continue;
					while (true) {
						rx = UnityEngine.Random.Range (0, map_size);
						ry = UnityEngine.Random.Range (0, map_size);
						rz = UnityEngine.Random.Range (0, map_size);
						if (!(rx == 0 && ry == 0 && rz == 0))
							break;
					}
					temp = fmap [x, y, z];
					fmap [x, y, z] = fmap [rx, ry, rz];
					fmap [rx, ry, rz] = temp;
				}
			}
		}
		fmap [0, 0, 0] = fmap [sx, sy, sz];
		fmap [sx, sy, sz] = MAP_STATUS_UNOPENED;
		Debug.Log ("ターゲットの配置を終了しました");
		#endregion
		map = fmap;
	}
	
	public virtual void openBlock (int x, int y, int z)
	{
		logging ("openBlock(" + x + "," + y + "," + z + ")", 1);
		if (map == null) {
			makeMap (x, y, z);
			manager.timer_status = manager.TIMER_STATUS_START;
			manager.timer_origin = Time.time;
		}
		GameObject block = getBlockAt (x, y, z);
		if (block == null)
						return;
		if (block.tag != "UnopenedBlock")
						return;
		Transform transp = null;
		if (map [x, y, z] == MAP_STATUS_TARGET) {
			transp = Instantiate (light_block, block.transform.position, block.transform.rotation) as Transform;
			transp.tag = "TargetBlock";
			transp.transform.GetComponent<Renderer>().material = materials [12];
			GameOver ();
		} else if (map [x, y, z] == MAP_STATUS_UNOPENED) {
			int target_b = getTargetBlocksCountXY (x, y, z);
			int target_v = getTargetBlocksCountXZ (x, y, z);
			int target_l = getTargetBlocksCountYZ (x, y, z);
			int rect_count = 0;
			if (target_b == 0)
				rect_count++;
			if (target_v == 0)
				rect_count++;
			if (target_l == 0)
				rect_count++;
			if (rect_count >= 2) {
				map [x, y, z] = MAP_STATUS_DESTROYED;
			} else {
				#region 通常の開き
				transp = Instantiate (quad_block, block.transform.position, block.transform.rotation) as Transform;
				transp.tag = "NumberBlock";
				setBlockMaterialXY (transp.gameObject, target_b);
				setBlockMaterialXZ (transp.gameObject, target_v);
				setBlockMaterialYZ (transp.gameObject, target_l);			
				map [x, y, z] = MAP_STATUS_NUMBER;
				openedBlocksCount++;
				logging ("opened block count: " + openedBlocksCount, 4);
				#endregion
			}
		}
		if (transp != null) {
			transp.name = string.Empty + x + "," + y + "," + z;
			transp.parent = group.transform;
		}
		Destroy (block);
	}
	public virtual void autoOpenBlock (int x, int y, int z, bool recursion, int level)
	{
		logging ("autoOpenBlock( " + x + ", " + y + ", " + z + ", " + recursion + ", " + level + ")", 1);
		if (map != null)
			logging ("map[" + x + "," + y + "," + z + "]: " + map [x, y, z], 1);
		else
			logging ("map is null", 1);
		if (recursion) {
			Vector3 pos = new Vector3 (x, y, z);
			if (!autoOpenQueue.Contains (pos)) {
				logging ("Enqueue to autoOpenQueue", 1);
				autoOpenQueue.Enqueue (pos);
			}
		} else {
			openBlock (x, y, z);
			if (map [x, y, z] == MAP_STATUS_DESTROYED) {
				int loop_x, loop_y, loop_z;
				loop_z = -1;
				for(; loop_z <= 1; loop_z++) {
					loop_y = -1;
					for(; loop_y <= 1; loop_y++) {
						loop_x = -1;
						for(; loop_x <= 1; loop_x++) {
							if (loop_z == 0 && loop_y == 0 && loop_x == 0)
								continue;
							if (!(isCorrectPosition (x, y, z, loop_x, loop_y, loop_z)))
								continue;
							if ((Mathf.Abs (loop_x) + Mathf.Abs (loop_y) + Mathf.Abs (loop_z)) >= 3)
								continue;
							if (map [x + loop_x, y + loop_y, z + loop_z] != MAP_STATUS_UNOPENED)
								continue;
							autoOpenBlock (x + loop_x, y + loop_y, z + loop_z, true, level + 1);
						}
					}
				}
			}
		}
	}
	
	public virtual void autoOpenBlock (int x, int y, int z)
	{
		autoOpenBlock (x, y, z, false, 0);
	}
	
	public virtual void autoOpenBlock (int x, int y, int z, bool recursion)
	{
		autoOpenBlock (x, y, z, recursion, 0);
	}
	
	public virtual void openAroundBlocks (int x, int y, int z)
	{
		logging ("openAroundBlocks(" + x + "," + y + "," + z + ")", 2);
		openAroundBlocksXY (x, y, z);
		openAroundBlocksXZ (x, y, z);
		openAroundBlocksYZ (x, y, z);
	}
	public virtual void openAroundBlocksXY (int x, int y, int z)
	{
		logging ("openAroundBlockXY(" + x + "," + y + "," + z + ")", 2);
		int target = getTargetBlocksCountXY (x, y, z);
		int marked = getMarkedBlocksCountXY (x, y, z);
		if (target != marked)
			return;
		GameObject block = null;
		for(int loop_x = -1; loop_x <= 1; loop_x++)
			for(int loop_y = -1; loop_y <= 1; loop_y++) {
				if (loop_x == 0 && loop_y == 0)
					continue;
				if (!isCorrectPosition (x, y, z, loop_x, loop_y, 0))
					continue;
				block = getBlockAt (x + loop_x, y + loop_y, z);
				if (block != null && block.tag == "MarkedBlock" && map [x + loop_x, y + loop_y, z] != MAP_STATUS_TARGET)
					block.transform.GetComponent<Renderer>().material = materials [13];
				if (block != null && block.tag == "UnopenedBlock")
					autoOpenBlock (x + loop_x, y + loop_y, z);
			}
	}
	public virtual void openAroundBlocksXZ (int x, int y, int z)
	{
		logging ("openAroundBlocksXZ(" + x + "," + y + "," + z + ")", 2);
		int target = getTargetBlocksCountXZ (x, y, z);
		int marked = getMarkedBlocksCountXZ (x, y, z);
		if (target != marked)
			return;
		GameObject block = null;
		for(int loop_x = -1; loop_x <= 1; loop_x++)
			for(int loop_z = -1; loop_z <= 1; loop_z++) {	
				if (loop_x == 0 && loop_z == 0)
					continue;
				if (!isCorrectPosition (x, y, z, loop_x, 0, loop_z))
					continue;
				block = getBlockAt (x + loop_x, y, z + loop_z);
				if (block != null && block.tag == "MarkedBlock" && map [x + loop_x, y, z + loop_z] != MAP_STATUS_TARGET)
					block.transform.GetComponent<Renderer>().material = materials [13];
				if (block != null && block.tag == "UnopenedBlock")
					autoOpenBlock (x + loop_x, y, z + loop_z);
			}
	}
	public virtual void openAroundBlocksYZ (int x, int y, int z)
	{
		logging ("openAroundBlocksYZ(" + x + "," + y + "," + z + ")", 2);
		int target = getTargetBlocksCountYZ (x, y, z);
		int marked = getMarkedBlocksCountYZ (x, y, z);
		if (target != marked)
			return;
		GameObject block = null;
		for(int loop_y = -1; loop_y <= 1; loop_y++)
			for(int loop_z = -1; loop_z <= 1; loop_z++) {
				if (loop_y == 0 && loop_z == 0)
					continue;
				if (!isCorrectPosition (x, y, z, 0, loop_y, loop_z))
					continue;
				block = getBlockAt (x, y + loop_y, z + loop_z);
				if (block != null && block.tag == "MarkedBlock" && map [x, y + loop_y, z + loop_z] != MAP_STATUS_TARGET)
					block.transform.GetComponent<Renderer>().material = materials [13];
				if (block != null && block.tag == "UnopenedBlock")
					autoOpenBlock (x, y + loop_y, z + loop_z);
			}
	}
	public virtual bool isCorrectPosition (int x, int y, int z, int dx, int dy, int dz)
	{
		logging ("isCorrectPosition(" + x + "," + y + "," + z + "," + dx + "," + dy + "," + dz + ")", 3);
		bool b;
		if (x + dx < 0 || x + dx >= map_size)
			b = false;
		else if (y + dy < 0 || y + dy >= map_size)
			b = false;
		else if (z + dz < 0 || z + dz >= map_size)
			b = false;
		else
			b = true;
		return b;
	}
	public virtual int getMarkedBlocksCountXY (int x, int y, int z)
	{
		logging ("getMarkedBlocksCountXY(" + x + "," + y + "," + z + ")", 2);
		int count = 0;
		for(int loop_x = -1; loop_x <= 1; loop_x++)
			for(int loop_y = -1; loop_y <= 1; loop_y++) {
				if (loop_x == 0 && loop_y == 0)
					continue;
				if (!isCorrectPosition (x, y, z, loop_x, loop_y, 0))
					continue;
				GameObject block = getBlockAt (x + loop_x, y + loop_y, z);
				if (block != null && block.tag == "MarkedBlock")
					count++;
			}
		return count;
	}
	public virtual int getMarkedBlocksCountXZ (int x, int y, int z)
	{
		logging ("getMarkedBlocksCountXZ(" + x + "," + y + "," + z + ")", 2);
		int count = 0;
		for(int loop_x = -1; loop_x <= 1; loop_x++)
			for(int loop_z = -1; loop_z <= 1; loop_z++) {
				if (loop_x == 0 && loop_z == 0)
					continue;
				if (!isCorrectPosition (x, y, z, loop_x, 0, loop_z))
					continue;
				GameObject block = getBlockAt (x + loop_x, y, z + loop_z);
				if (block != null && block.tag == "MarkedBlock")
					count++;
			}
		return count;
	}
	public virtual int getMarkedBlocksCountYZ (int x, int y, int z)
	{
		logging ("getMarkedBlocksCountYZ(" + x + "," + y + "," + z + ")", 2);
		int count = 0;
		for(int loop_y = -1; loop_y <= 1; loop_y++)
			for(int loop_z = -1; loop_z <= 1; loop_z++) {
				if (loop_y == 0 && loop_z == 0)
					continue;
				if (!isCorrectPosition (x, y, z, 0, loop_y, loop_z))
					continue;
				GameObject block = getBlockAt (x, y + loop_y, z + loop_z);
				if (block != null && block.tag == "MarkedBlock")
					count++;
			}
		return count;
	}
	public virtual void updateBlock (int x, int y, int z)
	{
		logging ("updateBlock(" + x + "," + y + "," + z + ")", 2);
		GameObject block = getBlockAt (x, y, z);
		if (block == null)
						return;
		if (block.tag != "NumberBlock" && block.tag != "SelectedNumberBlock")
						return;
		int target_b = getTargetBlocksCountXY (x, y, z);
		int target_v = getTargetBlocksCountXZ (x, y, z);
		int target_l = getTargetBlocksCountYZ (x, y, z);
		int rect_count = 0;
		if (target_b == 0)
			rect_count++;
		if (target_v == 0)
			rect_count++;
		if (target_l == 0)
			rect_count++;
		if (rect_count >= 2) {
			destroyBlockWithAnimation (block);
		} else {
			setBlockMaterialXY (block, target_b);
			setBlockMaterialXZ (block, target_v);
			setBlockMaterialYZ (block, target_l);	
		}	
	}

	public virtual void updateAroundBlocks (int x, int y, int z)
	{
		logging ("updateAroundBlocks(" + x + "," + y + "," + z + ")", 2);
		int loop_x, loop_y, loop_z;
		loop_z = -1;
		for(; loop_z <= 1; loop_z++) {
			loop_y = -1;
			for(; loop_y <= 1; loop_y++) {
				loop_x = -1;
				for(; loop_x <= 1; loop_x++) {
					if (loop_z == 0 && loop_y == 0 && loop_x == 0)
						continue;
					if (!(isCorrectPosition (x, y, z, loop_x, loop_y, loop_z)))
						continue;
					if ((Mathf.Abs (loop_x) + Mathf.Abs (loop_y) + Mathf.Abs (loop_z)) >= 3)
						continue;
					updateBlock (x + loop_x, y + loop_y, z + loop_z);
				}
			}
		}
	}
	
	public virtual void destroyBlock (GameObject block)
	{
		logging ("destroyBlock(block)", 2);
		Vector3 pos = getBlockPosition (block);
		map [(int)pos.x, (int)pos.y, (int)pos.z] = MAP_STATUS_DESTROYED;
		Destroy (block);
	}
	
	public virtual void destroyBlockWithAnimation (GameObject block)
	{
		logging ("destroyBlockWithAnimation(block)", 2);
		Vector3 pos = getBlockPosition (block);
		map [(int)pos.x, (int)pos.y, (int)pos.z] = MAP_STATUS_DESTROYED;
		block.GetComponent<Animation>().Play ("NumberBlockDestroyAnimation");
		destroy_queue.Add (block);
	}
	
	public virtual Vector3 getBlockPosition (GameObject block)
	{
		logging ("getBlockPosition(block)", 2);
		string[] xyz = block.name.Split (',');
		int x = int.Parse (xyz [0]);
		int y = int.Parse (xyz [1]);
		int z = int.Parse (xyz [2]);
		return new Vector3 (x, y, z);
	}
	public virtual GameObject getBlockAt (int x, int y, int z)
	{
		logging ("getBlockAt(" + x + "," + y + "," + z + ")", 2);
		return GameObject.Find ("/Blocks/" + x + "," + y + "," + z);
	}
	
	public virtual void makeBlocks ()
	{
		logging ("makeBlocks()", 2);
		int x, y, z;
		Transform transp = null;
		Vector3 block_lossy_scale = quad_block.lossyScale;
		Vector3 pos = new Vector3 (-1 * map_size / 2.0f * block_lossy_scale.x + block_lossy_scale.x / 2,
			map_size / 2.0f * block_lossy_scale.y - block_lossy_scale.y / 2,
			-1 * map_size / 2.0f * block_lossy_scale.z + block_lossy_scale.z / 2);
		for (z = 0; z < map_size; z++) {	
			for (y = 0; y < map_size; y++) {
				for (x = 0; x < map_size; x++) {
					Vector3 rel_pos = new Vector3 (pos.x + block_lossy_scale.x * x, pos.y - block_lossy_scale.y * y, pos.z + block_lossy_scale.z * z);
					transp = Instantiate (light_block, transform.position + rel_pos, transform.rotation) as Transform;
					transp.name = string.Empty + x + "," + y + "," + z;
					transp.parent = group;
					transp.tag = "UnopenedBlock";
				}
			}
		}
	}
	
	public virtual void z_rotate180 ()
	{
		logging ("z_rotate180()", 2);
		z_rotate_flag = true;
	}
	
	public virtual void GameClear ()
	{
		logging ("GameClear()", 2);
		if (manager.play_status == manager.PLAY_STATUS_PLAYING)
			manager.gameClear ();
	}
	public virtual void GameOver ()
	{
		logging ("GameOver()", 2);
		if (manager.play_status != manager.PLAY_STATUS_ENDED)
			manager.gameOver ();
	}
	
	public virtual string serialize ()
	{
		logging ("serialize()", 2);
		Debug.Log ("盤面保存機能は凍結中です。");
		return null;
	}
	
	public virtual void loadMap (string data)
	{
		logging ("loadMap(" + data + ")", 2);
		Debug.Log ("盤面保存機能は凍結中です。");
	}
	
	public virtual void errorReGame ()
	{
		logging ("errorReGame()", 2);
		Debug.Log ("Error! Force ReGame!");

		PlayerPrefs.SetInt ("existBackup", 0);
		Application.LoadLevel ("Main");
	}
	public virtual void toViewMode ()
	{
		logging ("toViewMode()", 2);
		for(int x = 0; x < map.GetLength(0); x ++)
			for(int y = 0; y < map.GetLength(1); y ++)
				for(int z = 0; z < map.GetLength(2); z ++) {
					GameObject block = getBlockAt (x, y, z);
					if (block == null)
						continue;
					Transform child;
					foreach (string part in new string[] {"Top","Bottom","Right","Left","Front","Back"}) {
						child = block.transform.Find (part);
						int num = (part == "Front" || part == "Back") ? getTargetBlocksCountXY (x, y, z) : (part == "Top" || part == "Bottom") ? getTargetBlocksCountXZ (x, y, z) : getTargetBlocksCountYZ (x, y, z);
						if (child.GetComponent<Renderer>() != null)
							if (block.tag == "NumberBlock")
								child.GetComponent<Renderer>().material = transparent_materials [num];
							else if (block.tag == "SelectedNumberBlock")
								child.GetComponent<Renderer>().material = selected_materials [num];
					}
				}
	}
}
