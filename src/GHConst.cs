/*
 * Holds compile-time constants shared across the game: a grid size, a path for beat chunk data,
 * and save-file count, name and extension.
 */
using UnityEngine;

public class GHConst : MonoBehaviour 
{

	public const int		gridDimensions = 6; 

	public const string		BEAT_CHUNK_INFO_FILE = "Documents/BeatChunks";

	//Saving and saveloading
	public const int		SAVE_FILE_COUNT = 3;
	public const string 	SAVE_FILE_NAME = "gl_save";
	public const string 	SAVE_FILE_NAME_EXTENSION = ".adat";
}
