/*
 * Holds one world map point's inspector setup (texts, dialogue, key requirement and links to other
 * points) together with its progress: lock state, replay count and three star flags. On first
 * access, Links turns the inspector link list into a dictionary keyed by each linked point's game
 * state and keeps it. Progress round-trips through a string dictionary: GeneratePersistenceData
 * writes it and PopulatePersistenceData reads the keys back.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapPointDomain : MonoBehaviour 
{
    //Attributes:
    //Basic info:
	[Header("Main Setup:")]
    [SerializeField]
    private GameState.STATE gameState;
    [SerializeField]
    private bool needKeysToUnlock;
    [SerializeField]
    private List<MapPointDomain> inspectorLinks;
    [Space(10f)]
    [SerializeField]
    private MapPointDomain storylineLink;
    [SerializeField]
    private MapPointDomain makeAvailableMapPoint;
    //Main setup:
    [Header("Main Setup:")]
    [SerializeField]
    private string title;
    [SerializeField]
    private string subtitle;
    [Multiline(10)]
    [SerializeField]
    private string description;
    [Header("Index used in the linear search.:")]
    [SerializeField]
    private int indexForLinearSearch;
    //Inspector dialog setup:
    [Header("World Map Dialogue")]
    [SerializeField]
    private WorldMapManager.DialogLineStruct[] dialogue;
    //World map state:
    private MapPointState mapPointState;
    //Current state:
    private bool firstStarReached;
    private bool secondStarReached;
    private bool thirdStarReached;
    /// <summary>
    /// Progress counter that is saved and restored with the star flags.
    /// </summary>
    private int replay;

    private Dictionary<GameState.STATE, MapPointDomain> links; //Cache colection with references to the link map points. This is lazely populated.

   
    //Constructors:
    public MapPointDomain(GameState.STATE gameState, MapPointState state, int replay, bool firstStarReached, bool secondStarReached, bool thirdStarReached)
    {
        this.gameState = gameState;
        this.mapPointState = state;
        this.replay = replay;
        this.firstStarReached = firstStarReached;
        this.secondStarReached = secondStarReached;
        this.thirdStarReached = thirdStarReached;
    }

    //Properties:
    public List<MapPointDomain> InspectorLinks 
    { 
        get 
        { 
            return this.inspectorLinks; 
        } 
    }
    public Dictionary<GameState.STATE, MapPointDomain> Links  //When this collection is not yet instantiated, creates it from the inspector map point references.
    {
        get
        {
            // Built only on first access, so the cache holds the links and their GameState values
            // as they were at that moment. Dictionary.Add throws if two linked points share a
            // GameState.
            if(this.links == null)
            {
                this.links = new Dictionary<GameState.STATE, MapPointDomain>();

                this.InspectorLinks.ForEach(item => 
                {
                    this.links.Add(item.GameState, item);
                });
            }

            return this.links;
        }   
    }
    public GameState.STATE GameState
    {
        get
        {
            return this.gameState;
        }
        set
        {
            this.gameState = value;
        }
    }
    public MapPointDomain StorylineLink
    {
        get
        {
            return this.storylineLink;
        }
    }
    public string Title 
    { 
        get 
        { 
            return this.title; 
        } 
    }
    public string Subtitle 
    { 
        get 
        { 
            return this.subtitle; 
        } 
    }
    public string Description 
    { 
        get 
        { 
            return this.description; 
        } 
    }
    public int IndexForLinearSearch
    {
        get
        { 
            return this.indexForLinearSearch; 
        }
    }
    public int Replay
    {
        get
        {
            return this.replay;
        }
        set
        {
            this.replay = value;
        }
    }
    public int Stars
    {
        get
        {
            // Each flag counts on its own and no order is required: first and third reached with
            // second not gives 2. The result is always 0 to 3.
            int result = 0;

            if(this.firstStarReached)
            {
                result++;
            }
            if(this.secondStarReached)
            {
                result++;
            }
            if(this.thirdStarReached)
            {
                result++;
            }

            return result;
        }
    }
    public bool NeedKeysToUnlock
    {
        get
        {
            return this.needKeysToUnlock;
        }
    }
    public MapPointState MapPointStatePropertie
    {
        get
        {
            return this.mapPointState;
        }
        set
        {
            this.mapPointState = value;
        }
    }
    public MapPointDomain MakeAvailableMapPoint
    {
        get
        {
            return this.makeAvailableMapPoint;
        }
    }
    public bool FirstStarReached
    {
        set
        {
            this.firstStarReached = value;
        }
        get
        {
            return this.firstStarReached;
        }
    }
    public bool SecondStarReached
    {
        set
        {
            this.secondStarReached = value;
        }
        get
        {
            return this.secondStarReached;
        }
    }
    public bool ThirdStarReached
    {
        set
        {
            this.thirdStarReached = value;
        }
        get
        {
            return this.thirdStarReached;
        }
    }
    public WorldMapManager.DialogLineStruct[] Dialogue
    {
        set
        {
            this.dialogue = value;
        }
        get
        {
            return this.dialogue;
        }
    }

    //Methods:
    public Dictionary<string, string> GeneratePersistenceData()
    {
        // All values are strings: the enums go through EnumUtils, and the int and bools through
        // ToString, so a reached star is stored as "True".
        Dictionary<string, string> result = new Dictionary<string, string>();

        result.Add("gameState", EnumUtils.ParseToString(this.gameState));
        result.Add("mapPointState", EnumUtils.ParseToString(this.mapPointState));
        result.Add("replay", this.replay.ToString());
        // This key must be spelled exactly as in PopulatePersistenceData, or the first star flag
        // is not restored.
        result.Add("fristStarReached", this.firstStarReached.ToString());
        result.Add("secondStarReached", this.secondStarReached.ToString());
        result.Add("thirdStarReached", this.thirdStarReached.ToString());

        return result;
    }
    public void PopulatePersistenceData(Dictionary<string, string> data)
    {
        // Reads back every written key except gameState, so the point keeps the gameState set on
        // it.
        this.mapPointState = DictionaryUtils.SafeCastSelectValue<MapPointState, string>(data, "mapPointState");
        this.replay = DictionaryUtils.SafeCastSelectValue<int, string>(data, "replay");
        this.firstStarReached = DictionaryUtils.SafeCastSelectValue<bool, string>(data, "fristStarReached");
        this.secondStarReached = DictionaryUtils.SafeCastSelectValue<bool, string>(data, "secondStarReached");
        this.thirdStarReached = DictionaryUtils.SafeCastSelectValue<bool, string>(data, "thirdStarReached");
    }

    //Internal enums:
    public enum MapPointState
    {
        Open,
        Locked,
        Closed
    }
}
