/*
 * Spawns waves of three objects at three spawn positions. Start fixes four teams of three prefabs,
 * each with one bad and two good picked at random, for the rest of the scene. TimeToSpawn starts a
 * repeating Spawn, and each Spawn runs a coroutine that picks one team and instantiates its
 * members one position at a time, waitTime apart, tagging each with its position index. The level
 * manager reaches TimeToSpawn and StopSpawn through SendMessage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Spawner : MonoBehaviour
{
    [SerializeField] private float startTime;
    [SerializeField] private float repeatingTime;
    [SerializeField] private GameObject[] goodObj;
    [SerializeField] private GameObject[] badObj;
    /// <summary>
    /// Fixed three-prefab teams. The index order inside a team differs from the spawn order, which
    /// SpawnWithTime chooses per team.
    /// </summary>
    private GameObject[] team01;
    private GameObject[] team02;
    private GameObject[] team03;
    private GameObject[] team04;
    [SerializeField] private GameObject[] spawnPos;
    [SerializeField] private float waitTime;

    // Start is called before the first frame update
    void Start()
    {
        team01 = new GameObject[3];
        team02 = new GameObject[3];
        team03 = new GameObject[3];
        team04 = new GameObject[3];

        // Random.Range with int arguments excludes the maximum, so each pick is a valid index. The
        // choices are made once here, not per wave.
        int random01 = Random.Range(0, goodObj.Length);
        int random02 = Random.Range(0, goodObj.Length);
        int random03 = Random.Range(0, badObj.Length);
        team01[0] = badObj[random03];
        team01[1] = goodObj[random01];
        team01[2] = goodObj[random02];
        
        int random04 = Random.Range(0, goodObj.Length);
        int random05 = Random.Range(0, goodObj.Length);
        int random06 = Random.Range(0, badObj.Length);
        team02[0] = goodObj[random04];
        team02[1] = goodObj[random05];
        team02[2] = badObj[random06];

        int random07 = Random.Range(0, goodObj.Length);
        int random08 = Random.Range(0, goodObj.Length);
        int random09 = Random.Range(0, badObj.Length);
        team03[0] = goodObj[random07];
        team03[1] = goodObj[random08];
        team03[2] = badObj[random09];

        int random10 = Random.Range(0, goodObj.Length);
        int random11 = Random.Range(0, goodObj.Length);
        int random12 = Random.Range(0, badObj.Length);
        team04[0] = goodObj[random10];
        team04[1] = badObj[random12];
        team04[2] = goodObj[random11];
    }

    private void TimeToSpawn()
    {
        // Spawn first runs startTime seconds after this call, then every repeatingTime seconds. A
        // wave lasts three waitTime waits, so waves overlap when that total exceeds repeatingTime.
        InvokeRepeating("Spawn", startTime, repeatingTime);
    }

    private void Spawn()
    {
        StartCoroutine(SpawnWithTime());
    }

    IEnumerator SpawnWithTime()
    {
        // Chooses one of four teams, 0 to 3. The bad prefab lands at position 0 for teams 1 and 3,
        // at position 2 for team 2, and at position 1 for team 4.
        int random = Random.Range(0, 4);

        if(random == 0)
        {
            GameObject spawnOBJ01 = Instantiate(team01[0], spawnPos[0].transform.position, Quaternion.identity);
            // spawnPositionNum records the position index 0 to 2 on the spawned object's GameOBJ
            // component.
            spawnOBJ01.GetComponent<GameOBJ>().spawnPositionNum = 0;
            yield return new WaitForSeconds(waitTime);

            GameObject spawnOBJ02 = Instantiate(team01[1], spawnPos[1].transform.position, Quaternion.identity);
            spawnOBJ02.GetComponent<GameOBJ>().spawnPositionNum = 1;
            yield return new WaitForSeconds(waitTime);

            GameObject spawnOBJ03 = Instantiate(team01[2], spawnPos[2].transform.position, Quaternion.identity);
            spawnOBJ03.GetComponent<GameOBJ>().spawnPositionNum = 2;
            yield return new WaitForSeconds(waitTime);
        }

        if(random == 1)
        {
            // Team 2 swaps its two good members between positions 0 and 1, and its bad member
            // stays at position 2.
            GameObject spawnOBJ01 = Instantiate(team02[1], spawnPos[0].transform.position, Quaternion.identity);
            spawnOBJ01.GetComponent<GameOBJ>().spawnPositionNum = 0;
            yield return new WaitForSeconds(waitTime);

            GameObject spawnOBJ02 = Instantiate(team02[0], spawnPos[1].transform.position, Quaternion.identity);
            spawnOBJ02.GetComponent<GameOBJ>().spawnPositionNum = 1;
            yield return new WaitForSeconds(waitTime);

            GameObject spawnOBJ03 = Instantiate(team02[2], spawnPos[2].transform.position, Quaternion.identity);
            spawnOBJ03.GetComponent<GameOBJ>().spawnPositionNum = 2;
            yield return new WaitForSeconds(waitTime);
        }

        if(random == 2)
        {
            GameObject spawnOBJ01 = Instantiate(team03[2], spawnPos[0].transform.position, Quaternion.identity);
            spawnOBJ01.GetComponent<GameOBJ>().spawnPositionNum = 0;
            yield return new WaitForSeconds(waitTime);

            GameObject spawnOBJ02 = Instantiate(team03[0], spawnPos[1].transform.position, Quaternion.identity);
            spawnOBJ02.GetComponent<GameOBJ>().spawnPositionNum = 1;
            yield return new WaitForSeconds(waitTime);

            GameObject spawnOBJ03 = Instantiate(team03[1], spawnPos[2].transform.position, Quaternion.identity);
            spawnOBJ03.GetComponent<GameOBJ>().spawnPositionNum = 2;
            yield return new WaitForSeconds(waitTime);
        }

        if(random == 3)
        {
            // Team 4 spawns in reverse index order, giving good, bad, good across positions 0 to
            // 2.
            GameObject spawnOBJ01 = Instantiate(team04[2], spawnPos[0].transform.position, Quaternion.identity);
            spawnOBJ01.GetComponent<GameOBJ>().spawnPositionNum = 0;
            yield return new WaitForSeconds(waitTime);

            GameObject spawnOBJ02 = Instantiate(team04[1], spawnPos[1].transform.position, Quaternion.identity);
            spawnOBJ02.GetComponent<GameOBJ>().spawnPositionNum = 1;
            yield return new WaitForSeconds(waitTime);

            GameObject spawnOBJ03 = Instantiate(team04[0], spawnPos[2].transform.position, Quaternion.identity);
            spawnOBJ03.GetComponent<GameOBJ>().spawnPositionNum = 2;
            yield return new WaitForSeconds(waitTime);
        }
    }

    private void StopSpawn()
    {
        // CancelInvoke stops only future Spawn calls. A wave coroutine already running still
        // spawns its remaining members.
        CancelInvoke();
    }

}
