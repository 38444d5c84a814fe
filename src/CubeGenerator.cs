/*
 * Builds random road blocks from prefabs under Resources. Init must run first to load the base,
 * rest-station, skill and score prefabs. RandomGetCube then creates one block inside a new empty
 * wrapper object, sometimes adds a score pickup on top, and returns the wrapper for the caller to
 * position.
 */
using UnityEngine;
using System.Collections.Generic;

public class CubeGenerator : Singleton<CubeGenerator>
{
    GameObject bigCube;

    GameObject middleCube;

    GameObject smallCube;

    /// <summary>
    /// The order matters. Index 0 is big, 1 is middle and 2 is small, matching the probability
    /// bands in RandomGetCube.
    /// </summary>
    GameObject[] ArrBaseCube;

    GameObject restStationObj;

    List<GameObject> skillCubeList = new List<GameObject>();

    GameObject ScoreCube;


    public void Init()
    {
        InitCubepool();
    }

    /// <summary>
    /// 载入方块素材
    /// </summary>
    void InitCubepool()
    {
        ScoreCube = Resources.Load("Prefabs/ScoreCube") as GameObject;
        bigCube = Resources.Load("Prefabs/BaseCube/BigCube_Base") as GameObject;
        middleCube = Resources.Load("Prefabs/BaseCube/MiddleCube_Base") as GameObject;
        smallCube = Resources.Load("Prefabs/BaseCube/SmallCube_Base") as GameObject;
        ArrBaseCube = new GameObject[]
        {
            bigCube,middleCube,smallCube
        };
        restStationObj = Resources.Load("Prefabs/RestStation/RestStationCube") as GameObject;
        
        // Every asset in the folder is cast to GameObject, so the folder must hold only prefabs.
        Object[] temp = Resources.LoadAll("Prefabs/SkillCube");
        foreach (Object obj in temp)
        {
            skillCubeList.Add((GameObject)obj);
        }
    }
    /// <summary>
    /// 随机获取方块
    /// </summary>
    /// <param name="isRestStation">是否为中继方块</param>
    /// <returns></returns>
    public GameObject RandomGetCube(bool isRestStation = false)
    {
        // A new wrapper is made on each call, and the block's local transform is reset inside it.
        GameObject wrapper = new GameObject();
        GameObject ins;
        if (isRestStation)
        {
            // The spawn position (10,10,10) has no lasting effect, because the block is moved to
            // the wrapper's origin straight after.
            ins = Object.Instantiate(restStationObj, new Vector3(10, 10, 10), Quaternion.identity) as GameObject;
        }
        else
        {

            //skill cube
            int ran = Random.Range(0, 100);
            // Random.Range(0, 100) gives 0 to 99, so ran < 20 is a 20% chance, allowed only once
            // the counter is above 5 (for example 6). At least one skill prefab must be loaded.
            if (ran < 20 && GlobalManager.GloFirstGameJumpedCubeRoadCounter > 5)
            {
                int index = Random.Range(0, skillCubeList.Count);
                ins = Object.Instantiate(skillCubeList[index], new Vector3(10, 10, 10), Quaternion.identity) as GameObject;
            }
            else
            {
                // ran2 from 0 to 30 gives big (31%), 31 to 75 gives middle (45%), and 76 to 99
                // gives small (24%).
                int ran2 = Random.Range(0, 100);
                if (ran2 <= 30)
                {
                    ins = Object.Instantiate(ArrBaseCube[0], new Vector3(10, 10, 10), Quaternion.identity) as GameObject;
                }
                else if (ran2 > 30 && ran2 <= 75)
                {
                    ins = Object.Instantiate(ArrBaseCube[1], new Vector3(10, 10, 10), Quaternion.identity) as GameObject;
                }
                else
                {
                    ins = Object.Instantiate(ArrBaseCube[2], new Vector3(10, 10, 10), Quaternion.identity) as GameObject;
                }
            }
        }
        ins.transform.parent = wrapper.transform;
        ins.transform.localPosition = Vector3.zero;
        ins.transform.localRotation = Quaternion.identity;
        // The block's height sets where the score pickup sits: half the height above the wrapper
        // origin.
        Vector3 insSize = ins.GetComponentInChildren<Collider>().bounds.size;

        //score cube
        if (Random.Range(0, 100) < 20 && !isRestStation)
        {
            GameObject ScoreCubeIns = Object.Instantiate(ScoreCube, Vector3.zero, Quaternion.identity) as GameObject;
            Vector3 scoreSize = ScoreCubeIns.GetComponent<Collider>().bounds.size;
            ScoreCubeIns.transform.parent = wrapper.transform;
            ScoreCubeIns.transform.localPosition = new Vector3(0, insSize.y / 2, 0);
            // Tilted -90 degrees around x relative to the wrapper.
            ScoreCubeIns.transform.localRotation = Quaternion.Euler(-90, 0, 0);
        }

        return wrapper;
    }

}
