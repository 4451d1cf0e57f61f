/*
 * Obstacle extends SoundGeneratingObject. In Start it calls Init, clears crushed, and gives a
 * Bounty that is still 0 a default based on Type: 100 for Fixed and Soft, 200 for Hard, 300 for
 * Spider. Any other type keeps 0, and a non-zero Bounty set in the inspector is left as it is.
 */
using UnityEngine;

using DL;

    public class Obstacle : SoundGeneratingObject
    {
        #region Fields
        public const string CrushSoundKey = "Crush";
        public const string FlyBy = "FlyBy";
        public ObstacleType Type;
        public float Bounty;
        public bool crushed;
        public bool flownBy;
        #endregion

        #region Methods
        // Use this for initialization
        public void Start()
        {
            Init();
            crushed = false;
            if (Bounty == 0)
            {
                switch (this.Type)
                {
                    case ObstacleType.Fixed:
                    case ObstacleType.Soft: Bounty = 100f; break;
                    case ObstacleType.Hard: Bounty = 200f; break;
                    case ObstacleType.Spider: Bounty = 300f; break;
                }
            }
        }
        #endregion
    }
