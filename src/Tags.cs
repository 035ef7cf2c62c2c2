/*
 * Collects the string names used for tags, layers and object keys in one place as constants, so
 * other scripts refer to Tags.c_Player and similar instead of repeating literals.
 */
using UnityEngine;

/// <summary>
/// Because the members are const, every one is read through the class name, and no instance of this
/// component is needed to use them.
/// </summary>
public class Tags : MonoBehaviour {

	//Chunk Type
	public const string c_ChunkType = "ChunkType";
	public const string c_PropType = "PropType";
	public const string c_ChunkEnterTrigger = "ChunkEnterTrigger";
	public const string c_ChunkExitTrigger = "ChunkExitTrigger";
	public const string c_TunnelEnterTrigger = "TunnelEnterTrigger";
	public const string c_TunnelExitTrigger = "TunnelExitTrigger";
	public const string c_ObstcleType = "type";
	public const string c_ObstcleDistance = "distance";
	public const string c_Lane = "lane";

	//Player
    public const string c_Bike = "Player"; //This is player tag  after merging.
    /// <summary>
    /// Holds the same value as c_Bike, so either constant matches the same tag.
    /// </summary>
    public const string c_Player = "Player";

	//Game Controller
    public const string gameController = "GameController";

	//Wall
	public const string leftWall = "LeftWall"; 
	public const string rightWall = "RightWall"; 
	public const string wall = "Wall"; 

	//Others
	public const string c_childCoin = "ChildCoin";

	//PowerUps
    public const string c_magnet = "Magnet";
	public const string c_Stumble = "Stumble";

	//Destination
	public const string c_Finish = "Finish";

	//AI
	public const string c_aiCar = "AICar";
	public const string c_policeCar = "PoliceCar";
    public const string c_bomb = "Bomb";
    public const string c_jump = "Jump";
    public const string c_pole = "Pole";

	//Layer
    public const string c_bikeLayer = "Bike";
	public const string c_invicibleLayer = "Invincible";

	//Camera
	public const string c_mainCamera = "MainCamera";
}
