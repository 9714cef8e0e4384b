using UnityEngine;

/// <summary>
/// One dog on screen (in the cage, on the map, by the roulette): its sprite from the dog's own
/// atlas, its motion, and its walk inside the walls set by InitWall or to a touched point.
/// </summary>
public class CatManager : MonoBehaviour
{
	public enum FlipType
	{
		Default,
	}

	public enum MotionType
	{
		Sleep,
		Walk,
		Run,
	}

	public UISprite catSprite;

	public int catNo;
	public int identityNo;
	public float scale = 1f;

	public MotionType motionType = MotionType.Sleep;

	// 歩く速さ（走るときは倍）
	public float walkSpeed = 60f;

	// 次の行き先を決めるまでの秒数
	public float wanderTime = 3f;

	Vector3 defaultScale;
	float direction = 1f;

	bool wallFlag;
	float wallWidth;
	float wallHeight;
	float wallX;
	float wallY;

	bool targetFlag;
	Vector3 target;
	float wanderTimer;

	void Awake()
	{
		defaultScale = transform.localScale;
	}

	void Update()
	{
		if(motionType == MotionType.Sleep)
		{
			return;
		}

		if(!targetFlag && wallFlag)
		{
			wanderTimer += Time.deltaTime;
			if(wanderTimer >= wanderTime)
			{
				wanderTimer = 0;
				target = new Vector3(wallX + Random.Range(-wallWidth, wallWidth), wallY + Random.Range(-wallHeight, wallHeight), transform.localPosition.z);
				targetFlag = true;
			}
		}

		if(targetFlag)
		{
			Vector3 pos = transform.localPosition;
			Vector3 diff = target - pos;
			diff.z = 0;
			float step = walkSpeed * (motionType == MotionType.Run ? 2f : 1f) * Time.deltaTime;
			if(diff.magnitude <= step)
			{
				pos.x = target.x;
				pos.y = target.y;
				targetFlag = false;
			}
			else
			{
				pos += diff * (step / diff.magnitude);
			}
			if(diff.x != 0)
			{
				SetDirection(diff.x);
			}
			transform.localPosition = pos;
			CheckCollisionWall();
		}
	}

	/// <summary>
	/// The sprite of dog catNo in its own atlas, for example "dog_3_1" for dog 3.
	/// </summary>
	public static string GetImageName(int catNo, FlipType flipType)
	{
		return "dog_" + catNo + "_1";
	}

	/// <summary>
	/// Shows the dog placed in the cage (the first owned dog when none is placed); hides the
	/// sprite when the player has no dog.
	/// </summary>
	public void ChangeCatCage()
	{
		Tbl_User_Item item = null;
		for(int i = 0; i < SaveData.instance.userCatList.Count; i++)
		{
			if(SaveData.instance.userCatList[i].use_flag == (int)ORMAccess.UseFlagType.Cage1)
			{
				item = SaveData.instance.userCatList[i];
				break;
			}
		}
		if(item == null && SaveData.instance.userCatList.Count > 0)
		{
			item = SaveData.instance.userCatList[0];
		}

		catSprite.gameObject.SetActive(item != null);
		if(item == null)
		{
			return;
		}

		catNo = item.item_id;
		identityNo = item.state03;
		catSprite.atlas = MainManager.instance.catAtlasList.GetAtlas(catNo);
		catSprite.spriteName = GetImageName(catNo, FlipType.Default);
	}

	public void ChangeMotion(MotionType motionType)
	{
		this.motionType = motionType;
		if(motionType == MotionType.Sleep)
		{
			targetFlag = false;
		}
		wanderTimer = 0;
	}

	public void SetDefaultScale()
	{
		transform.localScale = defaultScale * scale;
		direction = 1f;
	}

	/// <summary>
	/// Faces the dog right for a positive value and left for a negative one.
	/// </summary>
	public void SetDirection(float direction)
	{
		this.direction = direction < 0 ? -1f : 1f;
		Vector3 s = transform.localScale;
		s.x = (s.x < 0 ? -s.x : s.x) * this.direction;
		transform.localScale = s;
	}

	/// <summary>
	/// The area the dog walks in: half its width and height around (x, y).
	/// </summary>
	public void InitWall(float width, float height, int x, int y)
	{
		wallWidth = width;
		wallHeight = height;
		wallX = x;
		wallY = y;
		wallFlag = true;
		if(motionType == MotionType.Sleep)
		{
			ChangeMotion(MotionType.Walk);
		}
	}

	/// <summary>
	/// Keeps the dog inside its walls; a dog stopped by a wall turns round.
	/// </summary>
	public void CheckCollisionWall()
	{
		if(!wallFlag)
		{
			return;
		}

		Vector3 pos = transform.localPosition;
		if(pos.x < wallX - wallWidth || pos.x > wallX + wallWidth)
		{
			pos.x = Mathf.Clamp(pos.x, wallX - wallWidth, wallX + wallWidth);
			SetDirection(-direction);
			targetFlag = false;
		}
		if(pos.y < wallY - wallHeight || pos.y > wallY + wallHeight)
		{
			pos.y = Mathf.Clamp(pos.y, wallY - wallHeight, wallY + wallHeight);
			targetFlag = false;
		}
		transform.localPosition = pos;
	}

	/// <summary>
	/// Sends the dog to a point, running or walking.
	/// </summary>
	public void SetTouchVelocity(Vector3 pos, bool run)
	{
		target = pos;
		targetFlag = true;
		motionType = run ? MotionType.Run : MotionType.Walk;
	}
}
