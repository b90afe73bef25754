/*
 * Tracks progress toward each achievement in parallel arrays indexed by AchieveType, one entry
 * each for name, goal, running value and completed flag. Progress comes in through AchieveAdd (one
 * step), AchieveAddValue (any amount) or AchieveMax (keeps the larger value). While an entry is
 * still incomplete, each of these then calls AchieveCompare, which marks the entry complete and
 * notifies the game once the value reaches the goal. Values keep changing after completion, but
 * these three methods stop re-checking.
 */
using UnityEngine;

namespace Ralvelia
{
	public class Achievements
	{
		public string[] achieve_names;
		public long[] achieve_goal;
		public long[] achieve_value;
		public bool[] achieve_complete;

		RGame game;

		public Achievements(RGame gm)
		{
			game = gm;

			achieve_names = new string[(int)AchieveType.NUM_ACHIEVEMENTS];
			achieve_goal = new long[(int)AchieveType.NUM_ACHIEVEMENTS];
			achieve_value = new long[(int)AchieveType.NUM_ACHIEVEMENTS];
			achieve_complete = new bool[(int)AchieveType.NUM_ACHIEVEMENTS];

			for (int i = 0; i < (int)AchieveType.NUM_ACHIEVEMENTS; i++)
			{
				achieve_value[i] = 0;
				achieve_complete[i] = false;
				// Each name is the enum identifier at that index, so the BIG_DROP slot holds
				// "BIG_DROP".
				achieve_names[i] = ((AchieveType)i).ToString();
			}

			// Any type not assigned here keeps a goal of 0 and completes on its first update.
			achieve_goal[(int)AchieveType.COLOR_UNLOCKED] = 2;			
			achieve_goal[(int)AchieveType.BIG_DROP] = 30;
			achieve_goal[(int)AchieveType.GRAY_DESTROYED] = 100;
			achieve_goal[(int)AchieveType.BOMBS_TOTAL] = 10;			
			achieve_goal[(int)AchieveType.BG_UNLOCKED] = 2;			
			achieve_goal[(int)AchieveType.GEMS_TOTAL] = 1000;			
			achieve_goal[(int)AchieveType.BLOCKS_DESTROYED] = 100;			
			achieve_goal[(int)AchieveType.HIGH_SCORE] = 1000;
			achieve_goal[(int)AchieveType.REVIVAL_TOTAL] = 10;			
			achieve_goal[(int)AchieveType.PLAYED_DAYS] = 10;			
			achieve_goal[(int)AchieveType.SUPER_COMBOS] = 25;			
			achieve_goal[(int)AchieveType.ULTRA_COMBOS] = 5;			
		}				

		/// <summary>
		/// Counts completed flags only, independent of current values.
		/// </summary>
		public int GetAchievementCount()
		{
			int count = 0;

			for(int i = 0; i < (int)AchieveType.NUM_ACHIEVEMENTS; i++)
			{
				if (achieve_complete[i] == true)
					count++;
			}

			return count;
		}

		/// <summary>
		/// Does not check the completed flag itself, so a direct call on a finished entry notifies
		/// the game again.
		/// </summary>
		public bool AchieveCompare(int type)
		{
			if (achieve_value[type] >= achieve_goal[type])
			{
				//Complete!
				achieve_complete[type] = true;
				game.NewAchievement(type);
				return true;
			}

			return false;
		}

		public bool AchieveAdd(int type)
		{
            achieve_value[type]++;

            if (achieve_complete[type] == false)
            {
                return AchieveCompare(type);
            }

			return false;
		}	

		public bool AchieveAddValue(int type, long new_value)
		{
            achieve_value[type] += new_value;

            if (achieve_complete[type] == false)
            {
				return AchieveCompare(type);
            }

			return false;
		}

		public bool AchieveMax(int type, long new_value)
		{
            // Keeps the best value seen, e.g. 800 then 1200 gives 1200, while a later 500 leaves
            // 1200.
            achieve_value[type] = (new_value > achieve_value[type]) ? (new_value) : (achieve_value[type]);

            if (achieve_complete[type] == false)
            {
				return AchieveCompare(type);
            }

			return false;
		}
	};
}
