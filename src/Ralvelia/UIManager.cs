/*
 * Keeps a fixed pool of MAX_ELEMENTS UIElement slots that are allocated once and reused. Each
 * Create call fills the slot in next_element, counts it and then searches for the next free slot.
 * Update runs every alive element and then rebuilds sorter, a list of alive slot indices in
 * ascending sort order. Draw walks that list, so elements with lower sort values are drawn first.
 * Destroy starts a fade instead of freeing a slot, and a slot can be reused only after its alive
 * flag is false when the pool is next recounted.
 */
using UnityEngine;

namespace Ralvelia
{
	public class UIManager {

		/// <summary>
		/// Sort values come in three bands. SortUIElements orders elements from low to high, so LOW
		/// elements are drawn beneath MEDIUM and HIGH ones. The search only finds values below
		/// 10000, and every constant here is below that.
		/// </summary>
		public const int SORT_LOW1 = 1000;
		public const int SORT_LOW2 = 1500;
		public const int SORT_LOW3 = 2000;
		
		public const int SORT_MEDIUM1 = 4000;
		public const int SORT_MEDIUM2 = 4500;
		public const int SORT_MEDIUM3 = 5000;
		
		public const int SORT_HIGH1 = 7000;
		public const int SORT_HIGH2 = 7500;
		public const int SORT_HIGH3 = 8000;

		public const int MAX_ELEMENTS = 20;
		/// <summary>
		/// Counts the alive slots. SortUIElements recounts it and each Create call adds one; Create
		/// refuses new elements once it reaches MAX_ELEMENTS.
		/// </summary>
		public int num_elements;
		/// <summary>
		/// Holds the slot that the next Create call fills, or -1 when the pool is full.
		/// </summary>
		public int next_element;
		public int index;
		
		public UIElement[] ui_element;

		/// <summary>
		/// Holds slot indices in ascending sort order; Draw reads only the first num_elements
		/// entries.
		/// </summary>
		public int[] sorter;
		public bool[] sort_used;

		private RGame game;

		public UIManager (RGame g)
		{
			game = g;
			ui_element = new UIElement[MAX_ELEMENTS];
			for (int n=0; n<MAX_ELEMENTS; n++)
			{
				ui_element[n] = new UIElement(game);
			}
			sorter = new int[MAX_ELEMENTS];
			sort_used = new bool[MAX_ELEMENTS];
		}

		public void Initialize(int idx)
		{
			index = idx;
		}

		public void SortUIElements()
		{
			num_elements = 0;
			for (int n=0; n<MAX_ELEMENTS; n++)
			{
				if (ui_element[n].alive)
				{
					num_elements++;				
				}
				sort_used[n] = false;
			}
			// Slots freed by the recount can be used again.
			FindNextElement();
				
			int idx;
			int min;
			
			// Each pass picks the unused alive slot with the lowest sort value, which makes this a
			// selection sort over at most 20 slots.
			for (int i=0; i<num_elements; i++)
			{
				idx = -1;
				min = 10000;
				for (int n=0; n<MAX_ELEMENTS; n++)
				{
					// The strict comparison keeps equal sort values in slot order. For example,
					// sorts 4000, 1000 and 4000 in slots 0, 3 and 5 give sorter 3, 0, 5.
					if (ui_element[n].alive 
					    && min > ui_element[n].sort 
					    && !sort_used[n])
					{
						min = ui_element[n].sort;
						idx = n;
					}	
				}
				
				if (idx == -1)
				{
					
					continue;
				}
				
				sorter[i] = idx;
				sort_used[idx] = true;
				
			}
		}



		public int CreateUIElement(Vector2 pos,
		                       int sort,
		                       UIElementType ut)
		{
			if (num_elements < MAX_ELEMENTS)
			{
				// Every Create method follows the same steps: fill next_element, count it, keep
				// its index to return, then find the next free slot. A return of -1 means the pool
				// was full.
				ui_element[next_element].Create(pos, next_element, sort, ut, index);
				num_elements++;
				int idx = next_element;
				FindNextElement();
				return idx;
			}

			return -1;
		}

		public int CreateUIElement(Vector2 pos,
		                       int sort,
		                       UIElementType ut, string s1)
		{
			if (num_elements < MAX_ELEMENTS)
			{
				ui_element[next_element].Create(pos, next_element, sort, ut, index, s1);
				num_elements++;
				int idx = next_element;
				FindNextElement();
				return idx;
			}
			
			return -1;
		}
	
		public int CreateUIElement(Vector2 pos,
		                       int sort,
		                       UIElementType ut, string s1, string s2,
		                       float timer, int ctr=0)
		{
			if (num_elements < MAX_ELEMENTS)
			{
				ui_element[next_element].CreatePopup(pos, next_element, sort, ut, index, s1, s2, timer, ctr);
				num_elements++;
				int idx = next_element;
				FindNextElement();
				return idx;
			}
			
			return -1;
		}

		public int CreateUIScore(Vector2 pos,
		                           int sort,
		                           UIElementType ut, string s1, string s2,
		                           float timer)
		{
			if (num_elements < MAX_ELEMENTS)
			{
				ui_element[next_element].CreateScorePopup(pos, next_element, sort, ut, index, s1, s2, timer, 0);
				num_elements++;
				int idx = next_element;
				FindNextElement();
				return idx;
			}
			
			return -1;
		}

		public int CreateUIElement(Vector2 pos,
		                       int sort,
		                       UIElementType ut, string s1,
		                       float timer)
		{
			if (num_elements < MAX_ELEMENTS)
			{
				ui_element[next_element].CreateTimer(pos, next_element, sort, ut, index, s1, timer);
				num_elements++;
				int idx = next_element;
				FindNextElement();
				return idx;
			}
			
			return -1;
		}


		public int CreateUIElementDelayed(Vector2 pos,
		                                   int sort,
		                                   UIElementType ut, string s1,
		                                   float delay_time)
		{
			if (num_elements < MAX_ELEMENTS)
			{
				// Passes a timer of -1 and sets the delay through alpha and anim_state3. With
				// delay_time 1, alpha is 4 and anim_state3 is 3.5.
				ui_element[next_element].CreateTimer(pos, next_element, sort, ut, index, s1, -1f);
				ui_element[next_element].alpha = delay_time / 0.25f;
				ui_element[next_element].anim_state3 = delay_time * 0.5f + 3f;
				num_elements++;
				int idx = next_element;
				FindNextElement();
				return idx;
			}
			
			return -1;
		}



		public int CreateUIElement(Vector2 pos,
		                       int sort,
		                       UIElementType ut, string s1, string s2, string s3)
		{
			if (num_elements < MAX_ELEMENTS)
			{
				ui_element[next_element].Create(pos, next_element, sort, ut, index, s1, s2, s3);
				num_elements++;
				int idx = next_element;
				FindNextElement();
				return idx;
			}
			
			return -1;
		}


		public void FindNextElement()
		{
			if (num_elements < MAX_ELEMENTS)
			{
				for (int n=0; n<MAX_ELEMENTS; n++)
				{
					if (!ui_element[n].alive)
					{
						next_element = n;
						break;
					}
				}
			}
				else
			{
				next_element = -1;
			}
		}

		/// <summary>
		/// The all parameter is not read. Elements are updated before sorting so the sort sees any
		/// alive flags they changed this frame.
		/// </summary>
		public void Update(bool all)
		{

			
			for (int n=0; n<MAX_ELEMENTS; n++)
			{
				if (ui_element[n].alive)
				{
					ui_element[n].Update();
				}
			}

			// sort auto entities
			SortUIElements();
		}
		public void Draw()
		{
			for (int n=0; n<num_elements; n++)
			{
				ui_element[sorter[n]].Draw();
			}
		}

		public void Destroy(int n)
		{
			if (ui_element[n].alive)
			{
				// Starts a fade instead of freeing the slot. The slot stays counted until its
				// alive flag is cleared and a later SortUIElements call recounts.
				ui_element[n].FadeAndDie();
			}
		}

		public void DestroyAll()
		{

			for (int n=0; n<MAX_ELEMENTS; n++)
			{
				if (ui_element[n].alive)
				{
					Destroy(n);
				}
			}
		}

		public void DestroyType(UIElementType ut)
		{
			for (int n=0; n<MAX_ELEMENTS; n++)
			{
				// This also matches elements that are already fading, unlike TypeExists.
				if (ui_element[n].type == ut && ui_element[n].alive)
				{
					ui_element[n].FadeAndDie();
				}
			}
		}

		public bool TypeExists(UIElementType ut)
		{
			bool exists = false;
			for (int n=0; n<MAX_ELEMENTS; n++)
			{
				// Fading elements are ignored, so a type that is being destroyed reads as absent.
				if (ui_element[n].type == ut && ui_element[n].alive
				    && !ui_element[n].fade_die)
				{
					return true;
				}
			}
			
			return exists;
		}
	}
}
