/*
 * Holds the game-over screen's serialized widgets for three task rows and a multiplier, plus a
 * progress speed that a click raises and disabling resets. Awake registers the first instance as
 * the singleton and records each row's starting local position. The oneOfEach count tells how many
 * of four pickup types are still uncollected in the current game.
 */
using SelectableEntity;
using UnityEngine;

public class GameOverTaskUI : MonoBehaviour
{
	#region FIELD

	[SerializeField]
	private UILabel Multiple;

	[SerializeField]
	private UILabel Task_1_Label;

	[SerializeField]
	private UILabel Task_2_Label;

	[SerializeField]
	private UILabel Task_3_Label;

	[SerializeField]
	private UISprite[] TaskUnCheckMarks = new UISprite[3];

	[SerializeField]
	private UISprite[] TaskCheckMarks = new UISprite[3];

	[SerializeField]
	private UISlider[] TaskProgress = new UISlider[3];

	[SerializeField]
	private Animation MultipleAnimation;

	private TaskInfo[] _currentTasks;

	private float[] timeArray = new float[3];
	private static GameOverTaskUI _instance;
	private float ProgerssValueSpeed = 1.0f;
	private bool canPlayMultipleAnimation = false;
	[SerializeField]
	private GameObject Task1Objs;
	[SerializeField]
	private GameObject Task2Objs;
	[SerializeField]
	private GameObject Task3Objs;

	[SerializeField]
	private float OnClickSpeed = 2.0f;

	private Vector3 obj1pos;
	private Vector3 obj2pos;
	private Vector3 obj3pos;

	#endregion

	#region PROPERTY

	public static GameOverTaskUI Instance
	{
		get
		{
			// Lazy lookup covers callers that arrive before Awake has run; Awake keeps whichever
			// instance was stored first.
			if (_instance == null)
				_instance = Utils.FindObject<GameOverTaskUI>();

			return _instance;
		}
	}

	#endregion


	private void Awake()
	{

		if (_instance == null)
			_instance = this;

		// Positions are captured once, before any row is moved, so they keep the layout's starting
		// points.
		obj1pos = Task1Objs.transform.localPosition;
		obj2pos = Task2Objs.transform.localPosition;
		obj3pos = Task3Objs.transform.localPosition;
	}

	private void OnDisable()
	{
		// Resetting here makes the next showing start at normal speed with the animation blocked.
		ProgerssValueSpeed = 1.0f;
		canPlayMultipleAnimation = false;
	}

	public void OnClickTaskUI()
	{
		ProgerssValueSpeed = OnClickSpeed;
	}

	private int oneOfEach
	{
		get
		{
			// Starts from four pickup types and subtracts one per type collected at least once;
			// outside a game it stays 4, and with only double multipliers and magnets collected it
			// gives 2.
			int value = 4;
			if (Game.Instance.IsInGame.Value)
			{
				if (GameStats.Instance.doubleMultiplierPickups != 0)
				{
					value--;
				}
				if (GameStats.Instance.coinMagnetsPickups != 0)
				{
					value--;
				}
				if (GameStats.Instance.doubleCoinsPickups != 0)
				{
					value--;
				}
				if (GameStats.Instance.flypackPickups != 0)
				{
					value--;
				}
			}
			return value;
		}
	}
}
