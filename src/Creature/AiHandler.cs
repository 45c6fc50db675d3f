/*
 * Keeps the arena populated with AI creatures and periodically sets the large ones chasing the
 * main player. Spawning is split in two steps. CreateAIs and CreateNewOne only pick a random point
 * inside GameManager.bounderies and raise needClearense. Update then tests that point with a short
 * 2D downward raycast and rerolls it until nothing is hit. It then instantiates the prefab and
 * gives the new AI a random skin, score, size and truncated name. The initial population grows the
 * ais list until totalToCreate runs out; later spawns refill the first slot left null by a
 * destroyed AI. AiHandler_Dummy repeats the spawning for AIPlayer_Dummy objects but sets only
 * skin, score and name.
 */
using Creature;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Creature
{
    public class AiHandler : MonoBehaviour
    {
        /// <summary>
        /// Static handle set in Awake. BasePlayer.GetKilled runs CreateNewOne on it, so the
        /// replacement coroutine lives on this object rather than on the dying one.
        /// </summary>
        public static AiHandler Instance;
        [SerializeField] private GameObject Ai;
        [SerializeField] public AISkin[] skins;

        /// <summary>
        /// Counts down the AIs still to be added to the initial list; once it reaches zero, new
        /// spawns only fill empty slots.
        /// </summary>
        public int totalToCreate = 25;

        /// <summary>
        /// Holds the spawned AIs by slot. Unity reports a destroyed AI's entry as null, which is
        /// what Update looks for when refilling.
        /// </summary>
        [SerializeField] public List<AIPlayer> ais = new List<AIPlayer>();
        /// <summary>
        /// randomPos is the pending spawn candidate, and needClearense says a candidate is waiting
        /// for Update to test it. The coroutines write both, and Update reads them every frame.
        /// </summary>
        Vector3 randomPos;
        bool needClearense;
        RaycastHit hit = new RaycastHit();

        private void Awake()
        {
            Instance = this;
        }
        RaycastHit2D[] fHits;
        // Start is called before the first frame update
        void Start()
        {           
            StartCoroutine(CreateAIs());

        }
        void GenerateAI()
        {
            randomPos = new Vector3(Random.Range(GameManager.bounderies[1], GameManager.bounderies[0]), Random.Range(GameManager.bounderies[3], GameManager.bounderies[2]), 0);
            needClearense = true;
           GameObject temp= Instantiate(Ai);
            temp.transform.position = randomPos;
            totalToCreate--;
            needClearense = false;
            if(totalToCreate <= 0)
            {
                CancelInvoke("GenerateAI");
            }
        }

        /// <summary>
        /// Waits 1 s, then proposes a new point every 0.2 s while totalToCreate is above zero. A
        /// point proposed while an earlier one is still being rerolled simply replaces it.
        /// </summary>
        IEnumerator CreateAIs()
        {
            yield return new WaitForSeconds(1);
            while(totalToCreate > 0)
            {
                // Float Random.Range uses bounderies[1] to [0] for x and [3] to [2] for y, the
                // same min/max order BasePlayer clamps positions to.
                randomPos = new Vector3(Random.Range(GameManager.bounderies[1], GameManager.bounderies[0]), Random.Range(GameManager.bounderies[3], GameManager.bounderies[2]), 0);
                needClearense = true;
                yield return new WaitForSeconds(0.2f);
            }
        }

        /// <summary>
        /// Queues one replacement spawn 1 s after a creature is killed; Update does the placement.
        /// </summary>
        public IEnumerator CreateNewOne()
        {
            yield return new WaitForSeconds(1);
            randomPos = new Vector3(Random.Range(GameManager.bounderies[1], GameManager.bounderies[0]), Random.Range(GameManager.bounderies[3], GameManager.bounderies[2]), 0);
            needClearense = true;
        }

        // Update is called once per frame
         void Update()
        {
            if(needClearense)
            {
                Debug.DrawRay(randomPos, Vector3.down*1, Color.green);
                // Any collider within 1 unit below the point counts as occupied. The ray is cast
                // every frame while a point is pending.
                fHits = Physics2D.RaycastAll(randomPos, Vector3.down, 1);
                if(fHits.Length > 0)
                {
                    // Any hit picks a new point, which is tested next frame.
                    Debug.Log(" 2d Ray hit " + fHits[0].collider.tag);
                    randomPos = new Vector3(Random.Range(GameManager.bounderies[1], GameManager.bounderies[0]), Random.Range(GameManager.bounderies[3], GameManager.bounderies[2]), 0);
                }                                       
                else
                {
                    GameObject temp= Instantiate(Ai);
                    randomPos.z = 0;
                    temp.transform.position = randomPos;
                    needClearense = false;
                    // While the initial count lasts, the AI is appended. Afterwards the first null
                    // slot is reused; if no slot is null, the AI is spawned but not stored in ais,
                    // so AwakeChasing never picks it.
                    if (totalToCreate > 0)
                    {
                        totalToCreate--;
                        ais.Add(temp.GetComponent<AIPlayer>());
                    }
                    else
                    {
                        for (int i = 0; i < ais.Count; i++)
                        {
                            if (ais[i] == null)
                            {
                                ais[i] = temp.GetComponent<AIPlayer>();
                                break;
                            }
                        }
                    }
                    int rand = Random.Range(0, skins.Length);
                    temp.GetComponent<AIPlayer>().SetSkin(skins[rand].skin1, skins[rand].skin2);
                    // Integer Random.Range excludes the upper bound, so scores run from 1000 to
                    // 1499 and size (score / 1000f) from 1.0 to 1.499; a score of 1250 gives 1.25.
                    temp.GetComponent<AIPlayer>().score = Random.Range(1000, 1500);
                    temp.GetComponent<AIPlayer>().size = temp.GetComponent<AIPlayer>().score / 1000f;
                    int nameIndex = Random.Range(0, aiNames.Length);
                    // Names are cut to at most five characters: "Waffle" becomes "Waffl", while a
                    // shorter name such as "Rex" is kept whole by Substring(0, Length).
                    if (aiNames[nameIndex].Length >= 5)
                    {
                        temp.GetComponent<AIPlayer>()._name = aiNames[nameIndex].Substring(0, 5);
                        temp.GetComponent<AIPlayer>().myName.text = temp.GetComponent<AIPlayer>()._name;

                    }
                    else
                    {
                        temp.GetComponent<AIPlayer>()._name = aiNames[nameIndex].Substring(0, aiNames[nameIndex].Length);
                        temp.GetComponent<AIPlayer>().myName.text = temp.GetComponent<AIPlayer>()._name;
                    }

                }
            }
            // sec accumulates frame time and resets only when a chase round runs. While the main
            // player is inactive it keeps growing, so a round fires on the first frame the player
            // is active again.
            sec += Time.deltaTime;
            if (sec >= chaseInterval && GameManager.MainPlayer.isActive)
            {
                  sec = 0;
                AwakeChasing();
            }
        }
        /// <summary>
        /// Shared pool of label names. Entries listed twice, such as "Zeldarian" and "Houston", are
        /// drawn twice as often.
        /// </summary>
        public static string[] aiNames =new string[] { "YourName",
           "Waffle",
        "Bonzai",
        "Diger",
        "Dexter",
        "Eerie",
        "Houston",
        "Diva",
        "Lucky",
        "PinkFloyd",
        "Rude Sniper",
        "Baconbits",
        "Coolguy",
        "Beloved-Angle",
        "Zeldarian",
        "BrainAxe",
        "WarHawk",
        "Kladenstien",
        "Audacity",
        "JackSparrow",
        "RuthlessSlayer",
        "PetalPrincess",
        "FallenAngel",
        "Hraefn",
        "IMTooPrettyToDie",
        "CatWoman",
        "SniperFemme",
        "Zeldarian",
        "CursedWings",
        "IceQueen",
        "SongbirdFatale",
        "LadyPhantom",
        "WarriorPriestess",
        "Angel",
        "AngelsCreed",
        "Arsenic Coo",
        "Atomic Blastoid",
        "Automatic Slicer",
        "Baby Brown",
        "Back Bett",
        "Bad Bunny",
        "DaisyCraft",
        "HollySparta",
        "Houston",
        "Landfill Max",
        "Lava Nibbler",
        "WindyGod",
        "Winter Bite",
        "Sweet Talker",
        "Loch",
        "Golem",
        "Wendigo",
        "Rex",
        "Hydra",
        "Behemoth",
        "Balrog",
        "Manticore",
        "Gorgon",
        "Basilisk",
        "Minotaur",
        "Leviathan",
        "Cerberus",
        "Mothman",
        "Sylla",
        "Charybdis",
        "Orthros",
        "Baal",
        "Cyclops",
        "Satyr",
        "Azrael",
        "Frenzy",
        "ManiaCroft",
        "Alyx",
        "Dazzler",
        "Leeloo",
        "Katniss",
        "Aeryn",
        "Mathilda",
        "Linh",
        "Arya",
        "Padme",
        "Polgara",
        "Ygritte",
        "Ramona",
        "Snow Man",
        "Aaloka",
        "Aashi",
        "Sizzling Diva"
   };

        float sec;
        /// <summary>
        /// chaseInterval is the number of seconds between chase rounds, and totalToChase is the
        /// number of random picks per round.
        /// </summary>
        int chaseInterval = 8;
        int totalToChase = 7;

        /// <summary>
        /// Each pick is independent, so the same AI can be drawn more than once and receive another
        /// ChasePlayer coroutine. Empty slots, and AIs whose localScale.x is not larger than the
        /// main player's, are skipped.
        /// </summary>
        void AwakeChasing()
        {
            for(int i = 0; i < totalToChase; i++)
            {
                int rand = Random.Range(0, ais.Count);
                if(ais[rand] != null)
                {
                    if(ais[rand].gameObject.transform.localScale.x > GameManager.MainPlayer.transform.localScale.x)
                    {
                        ais[rand].StartCoroutine(ais[rand].ChasePlayer());
                    }
                }
            }
        }
        /// <summary>
        /// Deactivates rather than destroys. FindObjectsOfType returns only active objects, so AIs
        /// that are already inactive are left as they are.
        /// </summary>
        public void DestroyAllAIs()
        {
            AIPlayer[] arr = FindObjectsOfType<AIPlayer>();
            foreach(AIPlayer ai in arr)
            {
                ai.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// One look per entry: SetSkin puts skin1 on the body and skin2 on all four legs.
    /// </summary>
    [System.Serializable]
    public class AISkin
    {
        public Sprite skin1;
        public Sprite skin2;
        public Color _color;
    }



    /// <summary>
    /// Same spawning loop as AiHandler, but for AIPlayer_Dummy. Spawned objects become children of
    /// this handler, and only skin, score and _name are set on them.
    /// </summary>
    public class AiHandler_Dummy : MonoBehaviour
    {
        public static AiHandler_Dummy Instance;
        [SerializeField] private GameObject Ai;
        [SerializeField] public AISkin[] skins;

        public int totalToCreate = 25;

        [SerializeField] public List<AIPlayer_Dummy> ais = new List<AIPlayer_Dummy>();
        Vector3 randomPos;
        bool needClearense;
        RaycastHit hit = new RaycastHit();

        private void Awake()
        {
            Instance = this;
        }
        RaycastHit2D[] fHits;
        // Start is called before the first frame update
        void Start()
        {
            StartCoroutine(CreateAIs());

        }
        void GenerateAI()
        {
            randomPos = new Vector3(Random.Range(GameManager.bounderies[1], GameManager.bounderies[0]), Random.Range(GameManager.bounderies[3], GameManager.bounderies[2]), 0);
            needClearense = true;
            GameObject temp = Instantiate(Ai);
            temp.transform.position = randomPos;
            totalToCreate--;
            needClearense = false;
            if (totalToCreate <= 0)
            {
                CancelInvoke("GenerateAI");
            }
        }

        IEnumerator CreateAIs()
        {
            yield return new WaitForSeconds(1);
            while (totalToCreate > 0)
            {
                randomPos = new Vector3(Random.Range(GameManager.bounderies[1], GameManager.bounderies[0]), Random.Range(GameManager.bounderies[3], GameManager.bounderies[2]), 0);
                needClearense = true;
                yield return new WaitForSeconds(0.2f);
            }
        }

        public IEnumerator CreateNewOne()
        {
            yield return new WaitForSeconds(1);
            randomPos = new Vector3(Random.Range(GameManager.bounderies[1], GameManager.bounderies[0]), Random.Range(GameManager.bounderies[3], GameManager.bounderies[2]), 0);
            needClearense = true;
        }

        // Update is called once per frame
        void Update()
        {
            // Unlike AiHandler.Update, this Update advances no chase timer; it only places pending
            // spawns.
            if (needClearense)
            {
                Debug.DrawRay(randomPos, Vector3.down * 1, Color.green);
                fHits = Physics2D.RaycastAll(randomPos, Vector3.down, 1);
                if (fHits.Length > 0)
                {
                    Debug.Log(" 2d Ray hit " + fHits[0].collider.tag);
                    randomPos = new Vector3(Random.Range(GameManager.bounderies[1], GameManager.bounderies[0]), Random.Range(GameManager.bounderies[3], GameManager.bounderies[2]), 0);
                }
                else
                {
                    GameObject temp = Instantiate(Ai,transform);
                    randomPos.z = 0;
                    temp.transform.position = randomPos;
                    needClearense = false;
                    if (totalToCreate > 0)
                    {
                        totalToCreate--;
                        ais.Add(temp.GetComponent<AIPlayer_Dummy>());
                    }
                    else
                    {
                        for (int i = 0; i < ais.Count; i++)
                        {
                            if (ais[i] == null)
                            {
                                ais[i] = temp.GetComponent<AIPlayer_Dummy>();
                                break;
                            }
                        }
                    }
                    int rand = Random.Range(0, skins.Length);
                    temp.GetComponent<AIPlayer_Dummy>().SetSkin(skins[rand].skin1, skins[rand].skin2);
                    temp.GetComponent<AIPlayer_Dummy>().score = Random.Range(1000, 1500);
                    int nameIndex = Random.Range(0, aiNames.Length);
                    if (aiNames[nameIndex].Length >= 5)
                    {
                        temp.GetComponent<AIPlayer_Dummy>()._name = aiNames[nameIndex].Substring(0, 5);

                    }
                    else
                    {
                        temp.GetComponent<AIPlayer_Dummy>()._name = aiNames[nameIndex].Substring(0, aiNames[nameIndex].Length);
                    }

                }
            }
            
        }
       

        /// <summary>
        /// A per-instance copy of the name list, separate from the static AiHandler.aiNames.
        /// </summary>
        string[] aiNames =new string[] { "YourName",
           "Waffle",
        "Bonzai",
        "Diger",
        "Dexter",
        "Eerie",
        "Houston",
        "Diva",
        "Lucky",
        "PinkFloyd",
        "Rude Sniper",
        "Baconbits",
        "Coolguy",
        "Beloved-Angle",
        "Zeldarian",
        "BrainAxe",
        "WarHawk",
        "Kladenstien",
        "Audacity",
        "JackSparrow",
        "RuthlessSlayer",
        "PetalPrincess",
        "FallenAngel",
        "Hraefn",
        "IMTooPrettyToDie",
        "CatWoman",
        "SniperFemme",
        "Zeldarian",
        "CursedWings",
        "IceQueen",
        "SongbirdFatale",
        "LadyPhantom",
        "WarriorPriestess",
        "Angel",
        "AngelsCreed",
        "Arsenic Coo",
        "Atomic Blastoid",
        "Automatic Slicer",
        "Baby Brown",
        "Back Bett",
        "Bad Bunny",
        "DaisyCraft",
        "HollySparta",
        "Houston",
        "Landfill Max",
        "Lava Nibbler",
        "WindyGod",
        "Winter Bite",
        "Sweet Talker",
        "Loch",
        "Golem",
        "Wendigo",
        "Rex",
        "Hydra",
        "Behemoth",
        "Balrog",
        "Manticore",
        "Gorgon",
        "Basilisk",
        "Minotaur",
        "Leviathan",
        "Cerberus",
        "Mothman",
        "Sylla",
        "Charybdis",
        "Orthros",
        "Baal",
        "Cyclops",
        "Satyr",
        "Azrael",
        "Frenzy",
        "ManiaCroft",
        "Alyx",
        "Dazzler",
        "Leeloo",
        "Katniss",
        "Aeryn",
        "Mathilda",
        "Linh",
        "Arya",
        "Padme",
        "Polgara",
        "Ygritte",
        "Ramona",
        "Snow Man",
        "Aaloka",
        "Aashi",
        "Sizzling Diva"
        };

        float sec;
        int chaseInterval = 8;
        int totalToChase = 7;

        void AwakeChasing()
        {
            for (int i = 0; i < totalToChase; i++)
            {
                int rand = Random.Range(0, ais.Count);
                if (ais[rand] != null)
                {
                    if (ais[rand].gameObject.transform.localScale.x > GameManager.MainPlayer.transform.localScale.x)
                    {
                        ais[rand].StartCoroutine(ais[rand].ChasePlayer());
                    }
                }
            }
        }
    }
}
