/*
 * Runs a three-reel slot game in which saved credits (point2) are staked one at a time up to
 * three, a spin draws three values, the reels stop one second apart, and the stopped symbols are
 * scored and paid out gradually. Update drives every frame: it refreshes labels and button
 * sprites, steps the max-bet auto-stake, animates any payout, staggers reel stops, then judges
 * once all reels report Stop. The flags spinFlg, stayFlg and won > 0 block betting and spinning
 * while reels move, a result awaits judging, or a payout is animating.
 */
using UnityEngine;

public class GameSystem : MonoBehaviour
{
	public Rng rng1;
	public Rng rng2;
	public Rng rng3;

	public Mode mode;

	public enum Mode
	{
		Bet,
		Game,
		Judge,
		End
	}

	public ReelLeft reelLeft;
	public ReelCenter reelCenter;
	public ReelRight reelRight;

	public GameObject betButton;
	public GameObject maxBetButton;
	public GameObject spinButton;
	public GameObject maxBetspinButton;

	public AudioSource spinstartSE;
	public AudioSource betSE;
	public AudioSource maxBetSE;
	public AudioSource paySE;

	public UILabel wonLabel;
	public UILabel betLabel;
	public UILabel creditLabel;
	public UILabel jackpotLabel;

	public UISprite betButtonSprite;
	public UISprite spinButtonSprite;
	public UISprite maxBetSpinuttonSprite;

	/// <summary>
	/// Coins staked on the current spin, from 0 to 3; it is cleared after judging.
	/// </summary>
	private int bet;
	/// <summary>
	/// Payout still to animate; while it is above zero, betting and spinning are refused.
	/// </summary>
	private float won;

	public int rand1;
	public int rand2;
	public int rand3;

	public int count;

	public float time;

	public bool spinFlg;
	public bool stayFlg;
	public bool maxBetFlg;

	/// <summary>
	/// Per-frame payout slice, set to won / 60, so a payout runs over about 60 frames.
	/// </summary>
	public float animationPay;
	public float pay;

	/// <summary>
	/// Displayed credit count: it drops at once with each stake but rises gradually during a
	/// payout.
	/// </summary>
	public float animationCoin;

	public float maxbettime;

	void Start()
	{
		animationCoin = SaveData2.instance.data.point2;
	}

	void Update()
	{
		creditLabel.text = ( (int)animationCoin ).ToString();
		betLabel.text = bet.ToString();
		// These sprite conditions mirror the guards in Bet, Spin and MaxBetSpin, so an "off"
		// sprite matches a press that would do nothing.
		if( bet < 3 && !spinFlg && !stayFlg && won <= 0f && SaveData2.instance.data.point2 > 0 )
		{
			betButtonSprite.spriteName = "bt_st_bet";
		}
		else
		{
			betButtonSprite.spriteName = "bt_st_bet_off";
		}

		if( bet > 0 && !spinFlg && !stayFlg && won <= 0f )
		{
			spinButtonSprite.spriteName = "bt_st_spin";
		}
		else
		{
			spinButtonSprite.spriteName = "bt_st_spin_off";
		}

		if( ( SaveData2.instance.data.point2 > 0 || bet > 0 ) && !spinFlg && !stayFlg && won <= 0f )
		{
			maxBetSpinuttonSprite.spriteName = "bt_st_maxbetspin";
		}
		else
		{
			maxBetSpinuttonSprite.spriteName = "bt_st_maxbetspin_off";
		}


		// Max-bet stakes one coin every 0.05 s until bet reaches 3 or credits run out, then spins.
		// From bet 0 with 10 credits, that is three stakes and then a spin about 0.2 s after
		// starting.
		if( maxBetFlg )
		{
			maxbettime += Time.deltaTime;

			if( bet < 3 )
			{
				if( maxbettime > 0.05f )
				{
					if( SaveData2.instance.data.point2 > 0 )
					{
						maxbettime = 0f;
						bet += 1;
						animationCoin -= 1;
						SaveData2.instance.data.point2 -= 1;
					}
					else
					{
						maxbettime = 0f;
						maxBetFlg = false;
						Spin();
					}
				}
			}
			else
			{
				if( maxbettime > 0.05f )
				{
					maxbettime = 0f;
					maxBetFlg = false;
					Spin();
				}
			}

		}

		if( won > 0f )
		{
			if( animationPay <= 0f )
			{
				// With won = 120, 2 is paid each frame for 60 frames.
				animationPay = won / 60f;
				if( !SaveData2.instance.data.muteFlag )
				{
					paySE.Play();
				}
			}

			pay += animationPay;
			animationCoin += animationPay;
			won -= animationPay;
			// Float subtraction can leave won slightly negative, so it is clamped to 0. The
			// truncated total is added to point2 only here, once per payout.
			if( won <= 0f )
			{
				animationPay = 0f;
				won = 0f;
				SaveData2.instance.data.point2 += (int)pay;
				if( !SaveData2.instance.data.muteFlag )
				{
					paySE.Stop();
				}
			}
			wonLabel.text = ( (int)pay ).ToString();

		}

		if( spinFlg )
		{
			time += Time.deltaTime;

			// The checks are nested, so the left reel stops after 1 s, the centre after 2 s and
			// the right after 3 s. Each Stop is called again every frame until time resets.
			if( time > 1 )
			{
				reelLeft.Stop( rand1 );

				if( time > 2 )
				{
					reelCenter.Stop( rand2 );

					if( time > 3 )
					{
						reelRight.Stop( rand3 );
						time = 0;

						spinFlg = false;
						stayFlg = true;
					}
				}
			}

		}

		// Judging waits for all three reels to report Stop, not just for the timer.
		if( stayFlg && reelLeft.mode == ReelLeft.Mode.Stop && reelCenter.mode == ReelCenter.Mode.Stop && reelRight.mode == ReelRight.Mode.Stop )
		{
			// Judge2 reads bet, so it must run before bet is cleared on the next line.
			won = Judge2( Judge() );
			bet = 0;
			stayFlg = false;

			count++;
			// Because count must exceed 10, the interstitial plays on every 11th judged spin.
			if( count > 10 )
			{
				SlotModeManager.instance.interstital.Play( null );
				count = 0;
			}
		}
	}

	private void Spin()
	{
		if( bet > 0 && !spinFlg && !stayFlg && won <= 0f )
		{
			if( !SaveData2.instance.data.muteFlag )
			{
				spinstartSE.Play();
			}

			// Each draw is reduced to 0–63 before being passed to the reel's Stop.
			rand1 = Cul( rng1.GetNumber() );
			rand2 = Cul( rng2.GetNumber() );
			rand3 = Cul( rng3.GetNumber() );

			reelLeft.mode = ReelLeft.Mode.Roll;
			reelCenter.mode = ReelCenter.Mode.Roll;
			reelRight.mode = ReelRight.Mode.Roll;

			time = 0;
			spinFlg = true;
			SlotModeManager.count++;
		}
	}

	private int Cul( long number )
	{
		// This is the remainder of division by 64: 200 gives xx = 3 and yy = 8.
		long xx = (int)( number / 64 );
		int yy = (int)( number - ( xx * 64 ) );

		return yy;
	}

	private void Bet()
	{

		// The last win display is cleared only when no payout is pending.
		if( won <= 0f )
		{
			pay = 0f;
			wonLabel.text = string.Empty;
		}

		if( bet < 3 && !spinFlg && !stayFlg && SaveData2.instance.data.point2 > 0 && won <= 0f )
		{
			bet += 1;
			animationCoin -= 1;
			SaveData2.instance.data.point2 -= 1;

			if( !SaveData2.instance.data.muteFlag )
			{
				betSE.Play();
			}
		}
	}

	private void MaxBetSpin()
	{
		// This only arms maxBetFlg; Update does the staking and then calls Spin.
		if( SaveData2.instance.data.point2 > 0 || bet > 0 )
		{
			if( won <= 0f && !spinFlg && !stayFlg )
			{
				pay = 0f;
				wonLabel.text = string.Empty;

				if( !SaveData2.instance.data.muteFlag )
				{
					maxBetSE.Play();
				}

				maxBetFlg = true;
			}
		}
	}

	/// <summary>
	/// Checks run in priority order, so a triple of 3, 4 or 5 is caught before the mixed case. For
	/// example, 3,5,4 returns 6, while 6,2,6 returns 8.
	/// </summary>
	private int Judge()
	{
		if( reelLeft.GetNumber() == 1 && reelCenter.GetNumber() == 1 && reelRight.GetNumber() == 1 )
		{
			return 1;
		}
		if( reelLeft.GetNumber() == 2 && reelCenter.GetNumber() == 2 && reelRight.GetNumber() == 2 )
		{
			return 2;
		}
		if( reelLeft.GetNumber() == 3 && reelCenter.GetNumber() == 3 && reelRight.GetNumber() == 3 )
		{
			return 3;
		}
		if( reelLeft.GetNumber() == 4 && reelCenter.GetNumber() == 4 && reelRight.GetNumber() == 4 )
		{
			return 4;
		}
		if( reelLeft.GetNumber() == 5 && reelCenter.GetNumber() == 5 && reelRight.GetNumber() == 5 )
		{
			return 5;
		}
		if( ( reelLeft.GetNumber() == 3 || reelLeft.GetNumber() == 4 || reelLeft.GetNumber() == 5 )
			&& ( reelCenter.GetNumber() == 3 || reelCenter.GetNumber() == 4 || reelCenter.GetNumber() == 5 )
			&& ( reelRight.GetNumber() == 3 || reelRight.GetNumber() == 4 || reelRight.GetNumber() == 5 ) )
		{
			return 6;
		}
		if( reelLeft.GetNumber() == 6 && reelCenter.GetNumber() == 6 && reelRight.GetNumber() == 6 )
		{
			return 7;
		}

		int count = 0;
		if( reelLeft.GetNumber() == 6 )
		{
			count++;
		}
		if( reelCenter.GetNumber() == 6 )
		{
			count++;
		}
		if( reelRight.GetNumber() == 6 )
		{
			count++;
		}
		if( count == 2 )
		{
			return 8;
		}
		if( count == 1 )
		{
			return 9;
		}

		return 0;

	}

	/// <summary>
	/// At bet 2 each payout is double the bet-1 figure, and at bet 3 it is triple. Roll 0, or a bet
	/// outside 1–3, pays 0. For example, roll 3 at bet 3 pays 120.
	/// </summary>
	private int Judge2( int roll )
	{
		// This local shadows the field won; the caller assigns the result to the field.
		int won = 0;

		if( bet == 1 )
		{
			switch( roll )
			{
				case 1:
					won = 5000;
					break;
				case 2:
					won = 500;
					break;
				case 3:
					won = 40;
					break;
				case 4:
					won = 25;
					break;
				case 5:
					won = 10;
					break;
				case 6:
					won = 5;
					break;
				case 7:
					won = 10;
					break;
				case 8:
					won = 5;
					break;
				case 9:
					won = 2;
					break;
			}
		}
		else if( bet == 2 )
		{
			switch( roll )
			{
				case 1:
					won = 10000;
					break;
				case 2:
					won = 1000;
					break;
				case 3:
					won = 80;
					break;
				case 4:
					won = 50;
					break;
				case 5:
					won = 20;
					break;
				case 6:
					won = 10;
					break;
				case 7:
					won = 20;
					break;
				case 8:
					won = 10;
					break;
				case 9:
					won = 4;
					break;
			}
		}
		else if( bet == 3 )
		{
			switch( roll )
			{
				case 1:
					won = 15000;
					break;
				case 2:
					won = 1500;
					break;
				case 3:
					won = 120;
					break;
				case 4:
					won = 75;
					break;
				case 5:
					won = 30;
					break;
				case 6:
					won = 15;
					break;
				case 7:
					won = 30;
					break;
				case 8:
					won = 15;
					break;
				case 9:
					won = 6;
					break;
			}
		}

		return won;
	}
}
