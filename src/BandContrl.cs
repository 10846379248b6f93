/*
 * Spawns the bandits around the player from one shared controller and hides or shows them by
 * distance. Start sizes the population from the frame rate, creates roaming walkers, then starts a
 * coroutine that calls CheckBanditsVisibility every 2.5 seconds. That check shows or hides each
 * bandit by distance. It also spawns a new band at each start point that has no band and lies in a
 * ring just outside view range. GenerateBands builds each band around a start point, takes objects
 * from pull before instantiating prefabs, registers every member in livedBandits and fills in each
 * member's Friends list and settings; bandits report their own death through DeleteBandit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BandContrl : MonoBehaviour {
    /// <summary>
    /// Upper bound for BanditsNumberByFPS. MaxBandits is derived from it and overwritten in Start
    /// and in each GenerateBands call, so an inspector value for MaxBandits does not last.
    /// </summary>
    private const          int     MAX_BANDITS_NUMBER      = 20;
    /// <summary>
    /// Set by the first instance to wake; any later instance destroys its own GameObject.
    /// </summary>
    public static          BandContrl             Instance;
    public                 GameObject[]           BanditPrefabs;
    public                 Transform[]            BanditStartPoints;
    public                 List<BandCtrlScrN>     livedBandits;
    /// <summary>
    /// Spare bandit controllers. GenerateBands takes index 0 first and instantiates a prefab only
    /// when this list is empty.
    /// </summary>
    public  List<BandCtrlScrN> pull;

    private  List<int>      deletedBandits;
    private  Transform      playerTransform;
    /// <summary>
    /// Rebuilt on every visibility pass from the bandPoint of each living band member, so it lists
    /// the start points that already hold a band and must get no new spawn.
    /// </summary>
    private  List<int>      freePointsForBandits;
    /// <summary>
    /// 75 units. Start stores its square in sqrMinDistance, so every distance test below compares
    /// squared lengths and needs no square root.
    /// </summary>
    private float minDistForViewing = 75f;
    private float sqrMinDistance = 1000f;
    
    public int MaxBanditsInGroup = 5;
    
    public int MaxBandits = 20;
    public int AvgMobsInBand = 3; 
    
    private float CheckIntervalTime = 2.5f;

    private void Awake() {
        if (Instance == null) {
            Instance = this;
        } else {
            Destroy(gameObject);
        }

        pull = new List<BandCtrlScrN>();
        freePointsForBandits = new List<int>();
    }

    private void Start() {
        playerTransform = PlScrN.Info.TF;
        MaxBandits      = BanditsNumberByFPS();
        
        sqrMinDistance = minDistForViewing * minDistForViewing;
        livedBandits = new List<BandCtrlScrN>();
        
        GenerateWalkers();
        
        StartCoroutine(CheckBanditsOnPoint(CheckIntervalTime));
    }

    private int BanditsNumberByFPS() {
        // 20 bandits above 60 FPS, 10 at 30 FPS or below, and 70 percent of 20 in between.
        return (int) (MAX_BANDITS_NUMBER * (TmngrScr.FPS > 60 ? 1f : TmngrScr.FPS <= 30 ? .5f : .7f));
    }

    private void GeneratedRandomBands(int nums) {
        GenerateBands(nums, true);
    }

    /// <summary>
    /// Builds an ordinary band at the given start point. The ghetto variant below differs only in
    /// createGhetto, which sets isGhetto on each member and picks 40 to 60 health instead of 30 to
    /// 45 and a larger aggression value.
    /// </summary>
    private void GeneratedSimpleBands(int nums, int point) {
        GenerateBands(nums, false, false, point);
    }


    private void GeneratedGhettoBands(int nums, int point) {
        GenerateBands(nums, false, true, point);
    }

    private void GenerateWalkers() {
        // One third of the cap, rounded down: a cap of 20 gives 6 walkers and a cap of 10 gives 3.
        var walkerCount = MaxBandits / 3;
        for (int i = 0; i < walkerCount; i++) {
            var curBandit = Instantiate(BanditPrefabs[UnityEngine.Random.Range(0, BanditPrefabs.Length)]);
            curBandit.name += curBandit.GetInstanceID();
            var       banditCtrl = curBandit.GetComponent<BandCtrlScrN>();
            banditCtrl.isWalker = true;
            banditCtrl.Controller = this;
            // An odd roll on 0..99 is a 50 percent chance. Here it only picks the stronger stat
            // ranges and is not stored on the walker.
            bool isGhetto = UnityEngine.Random.Range(0, 100) % 2 == 1; 
            // Passing 100 as chanceHaveGun arms every walker, since CheckGunAvailable compares a
            // roll of 0..99 against it.
            banditCtrl.SetParametersForBandit(isGhetto ? UnityEngine.Random.Range(40, 61) : UnityEngine.Random.Range(30, 46),
                0.5f, 0.3f, UnityEngine.Random.Range(15f, 20f), 1,
                isGhetto ? UnityEngine.Random.Range(4, 11) : UnityEngine.Random.Range(2, 5), 100);
            // Walkers keep bandPoint at -1. CheckBanditsVisibility culls them by their own
            // position, not by a start point.
            livedBandits.Add(banditCtrl);
        }
    }

    private void GenerateBands(int generatedNumber = 1, bool random = true, bool createGhetto = false, int pointNumber = 0) {
        int      maxNumberOfAggressiveBandits = 0; 
        int      banditNumOfAggressiveType    = 0;
        int      randBanditsNum;
        int      curBanditType   = 0;
        Vector3  basePos         = Vector3.zero;
        List<GameObject>  gameObjectList;
        int      randomOneBanditForTalking  = 0;
        float    distance = .95f;
        bool isGhetto;
        // Recomputed on each call, so the cap follows the current frame rate.
        MaxBandits = BanditsNumberByFPS();

        for (int i = 0; i < generatedNumber; i++) {
            var     createBand = false;
            gameObjectList     = new List<GameObject>();
            // The int overload of Range excludes its upper bound, so with MaxBanditsInGroup at 5 a
            // band has 2 to 5 members.
            randBanditsNum = UnityEngine.Random.Range(2, MaxBanditsInGroup+1);
            var livedCount = livedBandits.Count;
            // Trims the band to the remaining room. With 17 living, a cap of 20 and a roll of 5,
            // the band gets 3 members. With 19 living only 1 is left; that is below the two-member
            // minimum, so all further spawning in this call ends.
            if (livedCount + randBanditsNum > MaxBandits) {
                randBanditsNum = MaxBandits - livedCount;
                if (randBanditsNum < 2) {
                    break;
                }
            }

            // A third of the band, rounded down. banditNumOfAggressiveType stays 0, so in bands of
            // three or more every member gets a gun chance of 15 to 29 percent, and bands of two
            // get 0.
            maxNumberOfAggressiveBandits = randBanditsNum / 3;
            basePos = BanditStartPoints[pointNumber].position;
            isGhetto = createGhetto;
            
            createBand = true;
            if (createBand) {
                // Integer division sets the ring radius, and the factor compounds across the outer
                // loop: 2 or 3 members keep 0.95, while 4 members give 1.9.
                distance *= randBanditsNum / 2;
                
                for (int ban = 0; ban < randBanditsNum; ban++) {
                    curBanditType = UnityEngine.Random.Range(0, 100) % BanditPrefabs.Length;

                    // Members are spaced around basePos at ban times 360/n degrees, with n
                    // integer-divided. Four members sit at 0, 90, 180 and 270 degrees, three at 0,
                    // 120 and 240.
                    var displacement = new Vector3(distance*Mathf.Cos((ban*(360/randBanditsNum)*Mathf.PI/180)),0, distance*Mathf.Sin((ban*(360/randBanditsNum)*Mathf.PI/180)));
                    
                    GameObject curBandit;
                    // A pooled object keeps its own prefab, so the random curBanditType only
                    // matters for new instances.
                    if (pull.Count > 0) {
                        curBandit = pull[0].gameObject;
                        curBandit.transform.position = basePos + displacement;
                        curBandit.transform.rotation = Quaternion.identity;
                        if (!livedBandits.Contains(pull[0])) {
                            livedBandits.Add(pull[0]);
                        }
                        pull.RemoveAt(0);
                    } else {
                        curBandit = Instantiate(BanditPrefabs[curBanditType], basePos + displacement,
                        Quaternion.identity);
                    }
                    
                    curBandit.name += curBandit.GetInstanceID();
                    gameObjectList.Add(curBandit);
                    BandCtrlScrN bandCtrl = curBandit.GetComponent<BandCtrlScrN>();
                    // Guards against double registration, since a pooled controller may already be
                    // in livedBandits.
                    if (!livedBandits.Contains(bandCtrl)) {
                        livedBandits.Add(bandCtrl);
                    }
                    // Each member turns toward the band centre, so the group stands in a circle
                    // facing inward.
                    curBandit.transform.LookAt(basePos);
                }

                GameObject go;
                for (int j = 0; j < gameObjectList.Count; j++) {
                    go = gameObjectList[j];
                    if (go != null) {
                        BandCtrlScrN pedsControl = go.GetComponent<BandCtrlScrN>();
                        pedsControl.Controller = this;
                        // Each member gets a fresh list of the other members of this band only; in
                        // a band of 4, each member has 3 friends.
                        pedsControl.Friends = new List<BandCtrlScrN>();

                        foreach (var obj in gameObjectList) {
                            if (!go.Equals(obj)) {
                                pedsControl.Friends.Add(obj.GetComponent<BandCtrlScrN>());
                            }
                        }

                        // bandPoint ties the member to its start point. The visibility pass uses
                        // it both to cull the member and to mark the point as taken.
                        pedsControl.bandPoint     = pointNumber;
                        pedsControl.Center        = basePos;
                        pedsControl.isGhetto = isGhetto;
                        go.GetComponent<BandCtrlScrN>().SetParametersForBandit(isGhetto ? UnityEngine.Random.Range(40, 61) : UnityEngine.Random.Range(30, 46),
                            .5f, .3f, UnityEngine.Random.Range(15f, 20f), 1,
                            isGhetto ? UnityEngine.Random.Range(4, 11) : UnityEngine.Random.Range(2, 5),
                            maxNumberOfAggressiveBandits >
                            banditNumOfAggressiveType
                                ? UnityEngine.Random.Range(15, 30)
                                : 0);
                    }
                }

                // One random member starts a 10 to 20 second talking timer; CheckState later
                // passes the talk on to a friend.
                randomOneBanditForTalking = UnityEngine.Random.Range(0, 100) % randBanditsNum;
                gameObjectList[randomOneBanditForTalking]
                    .GetComponent<BandCtrlScrN>()
                    .SetTimer(UnityEngine.Random.Range(10f, 20f));
                
                for (int j = 0; j < gameObjectList.Count; j++) {
                    go = gameObjectList[j];
                    if (go != null) {
                        // Members spawned beyond view range are hidden at once; a later visibility
                        // pass shows them when the player nears their start point.
                        if ((playerTransform.position-go.transform.position).sqrMagnitude>sqrMinDistance) {
                            go.SetActive(false);
                        }
                    }
                }
               
                
            }
        }
    }

    //Для ликвидации банд
    public void DeleteBandit(BandCtrlScrN bandit) {
        // Only a registered bandit is removed, and it is then also dropped from pull if present,
        // so pull cannot hand it out again. A bandit that is not in livedBandits is ignored.
        int index = livedBandits.IndexOf(bandit);
        if (index != -1) {
            livedBandits.Remove(bandit);
            index = pull.IndexOf(bandit);
            if (index != -1) {
                pull.Remove(bandit);
            }
        }
    }

    private bool CheckPoint(int pnt) {
        int count = livedBandits.Count;
        if (livedBandits != null && count > 0) {
            for (int i = 0; i < count; i++) {
                BandCtrlScrN bandit = livedBandits[i];
                // Returns false as soon as any entry is null or belongs to point pnt, and true
                // only when no listed bandit holds the point.
                if (bandit != null && bandit.bandPoint == pnt || (bandit==null)) {
                    return false;
                }
            }
        }

        return true;
    }
  /*Проверка банд*/
    private IEnumerator CheckBanditsOnPoint(float intervalTime) {
        // One WaitForSeconds object is reused for every wait, so the loop allocates nothing per
        // pass.
        YieldInstruction instr = new WaitForSeconds(intervalTime);

        // Loops until the controller's GameObject is deactivated or destroyed, which in Unity
        // stops its coroutines.
        while (true) {
            yield return instr;
            CheckBanditsVisibility();
 
        }

    }

    private void  CheckBanditsVisibility() {
       
        // Cleared first, so taken points reflect only the bands still alive in this pass.
        freePointsForBandits.Clear();
        
        int bnt = -1;
        int ghettoRoll = 0;
        int count = livedBandits.Count;
        if (count > 0) {
            for (int i = 0; i < count; i++) {
                BandCtrlScrN bandit = livedBandits[i];
                if (bandit != null) {
                    if (bandit.isWalker) {
                        var sqrDist = (playerTransform.position - bandit.transform.position).sqrMagnitude;
                        // Three zones. Inside 75 units the bandit is shown. Beyond about 106 units
                        // (twice the squared distance) it is hidden. In between it stays visible
                        // only while some friend is still active.
                        if (sqrDist < sqrMinDistance) {
                            bandit.gameObject.SetActive(true);
                        }
                        else if (sqrDist >= 2 * sqrMinDistance) {
                            bandit.gameObject.SetActive(false);
                        }
                        else {
                            var anyFriendActive = false;
                            for (int f = 0; f < bandit.Friends.Count; f++) {
                                // A hidden friend stays in the band; only a destroyed one is
                                // dropped, and the index steps back so the next is not skipped.
                                var singlefriend = bandit.Friends[f];
                                if (singlefriend != null && singlefriend.gameObject.activeInHierarchy) {
                                    anyFriendActive = true;
                                    break;
                                }
                                if (singlefriend == null) {
                                    bandit.Friends.RemoveAt(f--);
                                }
                            }
                            bandit.gameObject.SetActive(anyFriendActive);
                        }
                        // Walkers skip the start-point bookkeeping below, so they never mark a
                        // point as taken.
                        continue;
                    }
                    //Check view ban
                    bnt = bandit.bandPoint;
                    if (!freePointsForBandits.Contains(bnt)) {
                        freePointsForBandits.Add(bnt);
                    }
                 
                    var sqrDistan = (playerTransform.position - BanditStartPoints[bnt].position).sqrMagnitude;
                    if (sqrDistan < sqrMinDistance) {
                        bandit.gameObject.SetActive(true);
                    }
                    else if (sqrDistan >= 2 * sqrMinDistance) {
                        bandit.gameObject.SetActive(false);
                    }
                    else {
                        var anyFriendActive = false;
                        for (int f = 0; f < bandit.Friends.Count; f++) {
                            var singlefriend = bandit.Friends[f];
                            if (singlefriend != null && singlefriend.gameObject.activeInHierarchy) {
                                anyFriendActive = true;
                                break;
                            }
                            if (singlefriend == null) {
                                bandit.Friends.RemoveAt(f--);
                            }
                        }
                        bandit.gameObject.SetActive(anyFriendActive);
                    }
                }
            }
        }
             
        // Spawn pass. A start point with no band gets a new one only while it is about 92 to 106
        // units from the player (1.5 to 2 times the squared view distance), just outside the shown
        // area, and while the cap has room.
        for (int f = 0; f < BanditStartPoints.Length; f++) {
            if (freePointsForBandits.Contains(f)) continue;
            var sqrDistanceBnd = (playerTransform.position -BanditStartPoints[f].position).sqrMagnitude;

            if (sqrDistanceBnd < 1.5f * sqrMinDistance) continue;
            if (sqrDistanceBnd > 2 * sqrMinDistance) continue;
            if (livedBandits.Count >= MaxBandits) continue; 
            // Range(0,1000) % 5 is 0 for 200 of the 1000 values, so one new band in five is a
            // ghetto band.
            ghettoRoll = UnityEngine.Random.Range(0, 1000) % 5;
            if (ghettoRoll == 0) {
                GeneratedGhettoBands(1, f);
            }
            else {
                GeneratedSimpleBands(1, f);
            }
        }
    }
}
