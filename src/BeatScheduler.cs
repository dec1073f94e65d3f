/*
 * Turns a text file of beat patterns into chunks and hands out beats one at a time, choosing
 * random chunks from a pool that moves to later ranges as the run goes on. Chunks store colour
 * slot numbers rather than colours; a fresh random mapping of slots to the four colours is drawn
 * whenever a new chunk starts, so one pattern appears in different colours. OnBeat counts beats to
 * advance the level, and Reset returns to the first level.
 */
using UnityEngine;
using System.Collections.Generic;

public class BeatScheduler : MonoBehaviour 
{
	public static BeatScheduler instance;
	
	private List<List<BeatInfo>> chunkList;
	private List<BeatInfo> currentChunk;
	private int currentBeat;
	private DotColour[] colourArray;
	private int currentBeatCount;
	private int currentLevel;
	/// <summary>
	/// Per level, chunks are drawn from start up to but not including finish: level 0 uses chunks 0
	/// to 3, level 3 uses 15 onward, clamped to the chunk count.
	/// </summary>
	private int[] startChunkByLevel = new int[] {0, 4, 8, 15};
	private int[] finishChunkByLevel = new int[] {4, 8, 15, 1000};
	/// <summary>
	/// Cumulative beats to pass before leaving each level: the 81st beat moves to level 1, the
	/// 201st to level 2 and the 481st to level 3, where it stays.
	/// </summary>
	private int[] levelBeatCount = new int[] {80, 200, 480};
	
	private void Awake()
	{
		instance = this;
	}
	
	private void Start()
	{
		BeatsManager.instance.onBeatHandler += OnBeat;
		
		chunkList = new List<List<BeatInfo>>();
		colourArray = new DotColour[5];
		
		ResetColourArray();
		InitializeBeatChunks();
		Reset();
	}
	
	private void OnBeat(int currentBeat, float timeUntilNextBeat)
	{
		if (currentLevel < levelBeatCount.Length)
		{
			if (++currentBeatCount > levelBeatCount[currentLevel])
			{
				currentLevel++;
			}
		}
	}
	
	public void Reset()
	{
		currentLevel = 0;
		currentBeatCount = 0;
		currentBeat = 0;
		currentChunk = null;
	}
	
	public BeatInfoColour GetNextBeat()
	{	
		// Serves the current chunk in order; once it runs out, a random chunk of the level is
		// picked, the colours are redrawn and the recursive call returns that chunk's first beat.
		if (currentChunk != null && currentBeat < currentChunk.Count && currentChunk[currentBeat] != null)
		{
			return BeatInfoToColour(currentChunk[currentBeat++]);
		}
		
		int chunksCount = chunkList.Count;
		int startChunk = startChunkByLevel[currentLevel];
		int endChunk = finishChunkByLevel[currentLevel];
		
		if (endChunk > chunksCount)
		{
			endChunk = chunksCount;
		}

		currentChunk = chunkList[Random.Range(startChunk, endChunk)];
		currentBeat = 0;
		
		ResetColourArray();
		
		return GetNextBeat();
	}
	
	private BeatInfoColour BeatInfoToColour(BeatInfo beatInfo)
	{
		if (beatInfo != null)
		{
			return new BeatInfoColour() { beatColour = colourArray[beatInfo.beatColourNum], beatLength = beatInfo.beatLength };
		}
		
		return null;
	}
	
	public void ResetColourArray()
	{
		// Slot 0 is always None; slots 1 to 4 receive the four colours in random order, each
		// exactly once, since every pick is removed from the list.
		colourArray[0] = DotColour.None;
		
		var remainingColours = new List<DotColour>()
		{
			DotColour.Blue, DotColour.Green, DotColour.Purple, DotColour.Red	
		};
		
		colourArray[1] = GetRandomColour(remainingColours);
			
		remainingColours.Remove(colourArray[1]);
			
		colourArray[2] = GetRandomColour(remainingColours);
			
		remainingColours.Remove(colourArray[2]);
			
		colourArray[3] = GetRandomColour(remainingColours);
			
		remainingColours.Remove(colourArray[3]);
		
		colourArray[4] = GetRandomColour(remainingColours);
	}
	
	public DotColour GetRandomColour(List<DotColour> remainingColours)
	{
		if (remainingColours == null || remainingColours.Count == 0)
		{
			return DotColour.None;
		}
		
		return remainingColours[Random.Range(0, remainingColours.Count)];
	}
	
	private void InitializeBeatChunks()
	{
		var file = GHTool.LoadTextResource(GHConst.BEAT_CHUNK_INFO_FILE);
		
		if (file == null)
		{
			Debug.LogError("Can't load WeaponShopInfo.txt");
		}
		
		var rows = file.Split('\n');
		List<BeatInfo> chunk = null;
		
		foreach (var row in rows)
		{
			if (row.Trim() == string.Empty)
			{
				continue;
			}
			
			var cols = GHTool.ParseRow(row);
			
			if (cols[0].Trim() == string.Empty)
			{
				continue;
			}
			
			// Each non-empty row is one chunk. Values 0 to 4 are colour slots, a repeat of the
			// previous value lengthens the current beat by one, and 5 starts a new beat of the
			// previous slot. Example: 1,1,1,2 gives slot 1 length 2 then slot 2 length 0; 1,5,1
			// gives slot 1 length 0 then slot 1 length 1.
			int prevBeatColour = -1;
			BeatInfo beatInfo = null;
			
			chunk = new List<BeatInfo>();
			
			for (int i = 0; i < cols.Length; i++)
			{
				// Reading stops at the first empty column, so trailing blanks in a row are
				// ignored.
				if (cols[i] == null || cols[i] == string.Empty)
				{
					break;
				}
			
				var beatColourValue = System.Convert.ToInt32(cols[i]);
				
				// Out-of-range values are logged and skipped without changing the beat being
				// built.
				if (beatColourValue < 0 || beatColourValue > 5)
				{
					Debug.LogError("Chunk is out of range");
				}
				else if (prevBeatColour == beatColourValue)
				{
					if (beatInfo != null)
					{
						beatInfo.beatLength = beatInfo.beatLength + 1;
					}
					else
					{
						Debug.LogError("New beat should not be null");
					}	
				}
				else if (beatInfo == null)
				{
					if (beatColourValue != 5)
					{
						beatInfo = new BeatInfo();
						beatInfo.beatColourNum = beatColourValue;
						beatInfo.beatLength = 0;
						prevBeatColour = beatColourValue;
					}
					else
					{
						Debug.LogError("New beat should not be 5 here");
					}
				}
				else if (beatColourValue == 5)
				{
					chunk.Add(beatInfo);
					
					beatInfo = new BeatInfo();
					beatInfo.beatColourNum = prevBeatColour;
					beatInfo.beatLength = 0;
				}
				else
				{
					chunk.Add(beatInfo);
					
					beatInfo = new BeatInfo();
					beatInfo.beatColourNum = beatColourValue;
					beatInfo.beatLength = 0;
					
					prevBeatColour = beatColourValue;
					
				}
			}
			
			chunk.Add(beatInfo);
			chunkList.Add(chunk);
		}
	}
}

public class BeatInfo
{
	/// <summary>
	/// Slot number as read from the file; beatLength counts the extra beats a beat is held for, 0
	/// being a tap.
	/// </summary>
	public int beatColourNum;
	public int beatLength;
}

public class BeatInfoColour
{
	/// <summary>
	/// The same beat after its slot is mapped to an actual colour.
	/// </summary>
	public DotColour beatColour;
	public int beatLength;
}
