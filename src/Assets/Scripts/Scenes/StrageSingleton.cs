/*
 * Persists play state through IOSingleton keys, most of them built by prefixing a name with the
 * string stored under Global/Current, so the same accessors read and write whichever slot is
 * active. BeginFullPlay and BeginTrialPlay select the slot by writing the FullPlay and TrialPlay
 * flags, the Global/Current run prefix and the Global/Current/Record prefix. The nested storage
 * classes keep no fields and resolve their prefixed keys on each call, so the lazily created
 * static instances follow the active slot after a switch.
 */
using UnityEngine;

/// <summary>
/// ストレージシングルトン.
/// </summary>
public class StrageSingleton : MonoBehaviour
{

	#region ストレージ.

	/// <summary>
	/// Typed access to keys under the active slot; for example, with Global/Current set to
	/// Global/Full/, ReadInt("Score", 0) reads Global/Full/Score.
	/// </summary>
	public class Strage
	{
		
		public Strage()
		{
			
		}
		
		public bool ReadBool(string key, bool def)
		{
			return IOSingleton.ReadBool(IOSingleton.ReadString("Global/Current", string.Empty)
			                            + key, def);
		}
		
		public void WriteBool(string key, bool val)
		{
			IOSingleton.WriteBool(IOSingleton.ReadString("Global/Current", string.Empty)
			                      + key, val);
		}
		
		public int ReadInt(string key, int def)
		{
			return IOSingleton.ReadInt(IOSingleton.ReadString("Global/Current", string.Empty)
			                           + key, def);
		}
		
		public void WriteInt(string key, int val)
		{
			IOSingleton.WriteInt(IOSingleton.ReadString("Global/Current", string.Empty)
			                     + key, val);
		}

		public float ReadFloat(string key, float def)
		{
			return IOSingleton.ReadFloat(IOSingleton.ReadString("Global/Current", string.Empty)
			                             + key, def);
		}
		
		public void WriteFloat(string key, float val)
		{
			IOSingleton.WriteFloat(IOSingleton.ReadString("Global/Current", string.Empty)
			                       + key, val);
		}
		
		public string ReadString(string key, string def)
		{
			return IOSingleton.ReadString(IOSingleton.ReadString("Global/Current", string.Empty)
			                              + key, def);
		}
		
		public void WriteString(string key, string val)
		{
			IOSingleton.WriteString(IOSingleton.ReadString("Global/Current", string.Empty)
			                        + key, val);
		}

	}
	private static Strage currentStrage = null;
	public static Strage CurrentStrage
	{
		get
		{
			if (currentStrage == null)
			{
				currentStrage = new Strage();
			}
			return currentStrage;
		}
	}

	#endregion ストレージ.

	#region メインプレイ.

	public static bool MainPlay
	{
		get
		{
			return true;
		}
	}
	
	/// <summary>
	/// Run state of the active slot (stage name, entry, life, time, level), plus best time and best
	/// level stored under the separate Global/Current/Record prefix.
	/// </summary>
	public class MainPlayStrage
	{
		public MainPlayStrage()
		{
			
		}
		
		/// <summary>
		/// Falls back to Stage1101 when the slot holds no stage name yet.
		/// </summary>
		public string Current
		{
			get
			{
				return IOSingleton.ReadString(IOSingleton.ReadString("Global/Current", string.Empty)
				                              + "Current", "Stage1101");
			}
			set
			{
				IOSingleton.WriteString(IOSingleton.ReadString("Global/Current", string.Empty)
				                        + "Current", value);
			}
		}

		public int Entry
		{
			get
			{
				return IOSingleton.ReadInt(IOSingleton.ReadString("Global/Current", string.Empty)
				                          + "Entry", 0);
			}
			set
			{
				IOSingleton.WriteInt(IOSingleton.ReadString("Global/Current", string.Empty)
				                    + "Entry", value);
			}
		}

		/// <summary>
		/// A fresh slot reads as full life; writes clamp to 0..MaxLife, which depends on the
		/// current Level, so raising Level later does not raise a stored Life.
		/// </summary>
		public float Life
		{
			get
			{
				return IOSingleton.ReadFloat(IOSingleton.ReadString("Global/Current", string.Empty)
				                             + "Life", MaxLife);
			}
			set
			{
				IOSingleton.WriteFloat(IOSingleton.ReadString("Global/Current", string.Empty)
				                       + "Life", Mathf.Clamp(value, 0f, MaxLife));
			}
		}

		/// <summary>
		/// Grows 0.4 per level from 4: Level 0 gives 4, Level 3 gives 5.2, Level 15 gives 10.
		/// </summary>
		public float MaxLife
		{
			get
			{
				return (float)Level * 0.4f + 4f;
			}
		}
		
		public float Time
		{
			get
			{
				return IOSingleton.ReadFloat(IOSingleton.ReadString("Global/Current", string.Empty)
				                             + "Time", 0f);
			}
			set
			{
				// The write is skipped while the stored Time is NaN; Penalty stores NaN at
				// Global/Full/Time, so after a penalty the full-play time stays NaN,
				// TimeRecordable is false and the clear screen shows ----.
				if (!float.IsNaN(Time)) IOSingleton.WriteFloat(IOSingleton.ReadString("Global/Current", string.Empty)
				                        + "Time", Mathf.Clamp(value, 0f, MaxTime));
			}
		}
		
		public float MaxTime
		{
			get
			{
				return  9999f;
			}
		}

		public int Level
		{
			get
			{
				return IOSingleton.ReadInt(IOSingleton.ReadString("Global/Current", string.Empty)
				                          + "Level", 0);
			}
			set
			{
				// Setting 20 stores 15 in full play and 3 otherwise.
				IOSingleton.WriteInt(IOSingleton.ReadString("Global/Current", string.Empty)
				                    + "Level", Mathf.Clamp(value, 0, MaxLevel));
			}
		}

		public int MaxLevel
		{
			get
			{
				if (StrageSingleton.FullPlay)
				{
					return 15;
				}
				if (StrageSingleton.TrialPlay)
				{
					return 3;
				}
				return 3;
			}
		}

		/// <summary>
		/// NaN means this record slot has no time record yet.
		/// </summary>
		public float TimeRecord
		{
			get
			{
				return IOSingleton.ReadFloat(IOSingleton.ReadString("Global/Current/Record", string.Empty)
				                             + "TimeRecord", float.NaN);
			}
		}

		public int LevelRecord
		{
			get
			{
				return IOSingleton.ReadInt(IOSingleton.ReadString("Global/Current/Record", string.Empty)
				                          + "LevelRecord", 0);
			}
		}

		/// <summary>
		/// Needs a run time that is not NaN and either no record or a strictly smaller time; a tie
		/// does not count.
		/// </summary>
		public bool TimeRecordable
		{
			get
			{
				return !float.IsNaN(Time) && (float.IsNaN(TimeRecord) || Time < TimeRecord);
			}
		}

		/// <summary>
		/// Strictly greater than the stored level record, read through the shared instance, which
		/// uses the same keys.
		/// </summary>
		public bool LevelRecordable
		{
			get
			{
				return StrageSingleton.CurrentMainPlay.Level > LevelRecord;
			}
		}

		public void Clear()
		{
			if (StrageSingleton.FullPlay)
			{
				// Rank is 1 with a penalty; without one it is 2, 3 if Level reached MaxLevel, 4 if
				// also Time is 2000 seconds or less. Example: no penalty, Level 15, Time 1800
				// gives 4.
				int rank = 1;
				if (!IOSingleton.ReadBool("Global/Full/Penalty", false))
				{
					rank++;
					if (Level == StrageSingleton.CurrentMainPlay.MaxLevel)
					{
						rank++;
						if (Time <= 2000f)
						{
							rank++;
						}
					}
				}
				IOSingleton.WriteInt("Global/Record/Full/Rank", rank);
			}
			// Each check runs before its write, so it compares against the previous record.
			if (TimeRecordable)
			{
				IOSingleton.WriteFloat(IOSingleton.ReadString("Global/Current/Record", string.Empty)
				                        + "TimeRecord", StrageSingleton.CurrentMainPlay.Time);
			}
			if (LevelRecordable)
			{
				IOSingleton.WriteInt(IOSingleton.ReadString("Global/Current/Record", string.Empty)
				                    + "LevelRecord", StrageSingleton.CurrentMainPlay.Level);				                
			}
		}

		/// <summary>
		/// Full play clears the run keys under Global/Full/, Penalty included; trial play clears
		/// the trial's record prefix.
		/// </summary>
		public void Delete()
		{
			if (StrageSingleton.FullPlay)
			{
				IOSingleton.ClearAll("Global/Full/");
			}
			if (StrageSingleton.TrialPlay)
			{
				IOSingleton.ClearAll(IOSingleton.ReadString("Global/Current/Record", string.Empty));
			}
		}
	
	}
	private static MainPlayStrage currentMainPlay;
	public static MainPlayStrage CurrentMainPlay
	{
		get
		{
			if (currentMainPlay == null)
			{
				currentMainPlay = new MainPlayStrage();
			}
			return currentMainPlay;
		}
	}

	#endregion メインプレイ

	#region フルプレイ.

	public static bool FullPlay
	{
		get
		{
			return IOSingleton.ReadBool("Global/Current/FullPlay", false);
		}
	}

	public class FullPlayStrage
	{
		public FullPlayStrage()
		{
			
		}
		
		public bool Penalty
		{
			get
			{
				return IOSingleton.ReadBool("Global/Full/Penalty", false);
			}
			set
			{
				IOSingleton.WriteBool("Global/Full/Penalty", value);
				if (value)
				{
					IOSingleton.WriteFloat("Global/Full/Time", float.NaN);
				}
			}
		}
		
		public int Rank
		{
			get
			{
				return IOSingleton.ReadInt("Global/Record/Full/Rank", 0);
			}
		}
	
	}
	private static FullPlayStrage currentFullPlay;
	/// <summary>
	/// Returns null unless FullPlay is set, so callers outside full play get null.
	/// </summary>
	public static FullPlayStrage CurrentFullPlay
	{
		get
		{
			if (currentFullPlay == null)
			{
				currentFullPlay = new FullPlayStrage();
			}
			if (FullPlay)
			{
				return currentFullPlay;
			}
			return null;
		}
	}
	
	/// <summary>
	/// Sets the two flags opposite each other and points both prefixes at full-play keys; unlike
	/// BeginTrialPlay, existing Global/Full/ data is kept.
	/// </summary>
	public static void BeginFullPlay()
	{
		IOSingleton.WriteBool("Global/Current/FullPlay", true);
		IOSingleton.WriteBool("Global/Current/TrialPlay", false);
		IOSingleton.WriteString("Global/Current", "Global/Full/");
		IOSingleton.WriteString("Global/Current/Record", "Global/Record/Full/");
	}

	#endregion フルプレイ.

	#region トライアルプレイ.

	public static bool TrialPlay
	{
		get
		{
			return IOSingleton.ReadBool("Global/Current/TrialPlay", false);
		}
	}

	public class TrialPlayStrage
	{
		public TrialPlayStrage()
		{
			
		}
		
		public int Stage
		{
			get
			{
				return IOSingleton.ReadInt(IOSingleton.ReadString("Global/Current", string.Empty)
				                           + "Stage", 1);
			}
		}
	
	}
	private static TrialPlayStrage currentTrialPlay;
	public static TrialPlayStrage CurrentTrialPlay
	{
		get
		{
			if (currentTrialPlay == null)
			{
				currentTrialPlay = new TrialPlayStrage();
			}
			if (TrialPlay)
			{
				return currentTrialPlay;
			}
			return null;
		}
	}
	
	/// <summary>
	/// Clears the trial's run keys, then selects them. Example: stage 2 uses Global/Trial2/ for the
	/// run and Global/Record/Trial2/ for records, starting at Stage1201 with Stage 2; records are
	/// not cleared.
	/// </summary>
	public static void BeginTrialPlay(int stage)
	{
		IOSingleton.ClearAll("Global/Trial"+stage);
		IOSingleton.WriteBool("Global/Current/FullPlay", false);
		IOSingleton.WriteBool("Global/Current/TrialPlay", true);
		IOSingleton.WriteString("Global/Current", "Global/Trial"+stage+"/");
		IOSingleton.WriteString("Global/Current/Record", "Global/Record/Trial"+stage+"/");
		IOSingleton.WriteString("Global/Trial"+stage+"/Current", "Stage1"+stage+"01");
		IOSingleton.WriteString("Global/Trial"+stage+"/Current", "Stage1"+stage+"01");
		IOSingleton.WriteInt("Global/Trial"+stage+"/Stage", stage);
	}

	#endregion トライアルプレイ.

	#region 進行度.

	public static int Progress
	{
		get
		{
			return IOSingleton.ReadInt("Global/Record/Progress", Debug.isDebugBuild ? 6 : 0);
		}
		set
		{
			// The lower bound is the current value, so Progress only rises, capped at 6: from 2,
			// setting 1 keeps 2 and setting 9 stores 6. Debug builds read 6 when nothing is
			// stored.
			IOSingleton.WriteInt("Global/Record/Progress", Mathf.Clamp(value, Progress, 6));
		}
	}
	
	#endregion 進行度.
	
	#region セーブ.

	public static void Save()
	{
		IOSingleton.Save();
	}

	#endregion セーブ.

	#region デリート.
	
	/// <summary>
	/// The Global/ prefix covers every key this class uses, including records, progress and slot
	/// selection.
	/// </summary>
	public static void Delete()
	{
		IOSingleton.ClearAll("Global/");
	}
	
	#endregion デリート.

}
