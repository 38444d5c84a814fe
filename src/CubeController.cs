/*
 * Drives one platform block in a jumping game. When the player cube (tag CharacterCube) lands on
 * it, the block plays sounds, raises the global jump counters, reparents the player and passes
 * landing data to the player's CubeJumpController. It then decides whether the player stands on
 * the block or falls. The decision compares the player's local x with half the block's collider
 * width. On a hit, a skill block applies its effect, either fading out or changing the speed of
 * every block in its road, and the block starts its shake animation. isLanded makes this run once
 * per block, except for rest stations, which never set it.
 */
using UnityEngine;
using System.Collections;

public enum CubeSkill
{
    None,
    Fade,
    Speedup,
    Slowdown,
    RestStation
}

public enum SpeedupCubeProp
{
    LeftSpeedup,
    RightSpeedup
}

public class CubeController : MonoBehaviour
{
    public SpeedupCubeProp SpeedupDir;

    /// <summary>
    /// Selects the landing sounds and the effect. A RestStation block always counts as on board,
    /// whatever the landing position.
    /// </summary>
    public CubeSkill CubeSkillProp;

    public int CubeScore;

    /// <summary>
    /// Set on each landing and copied to the player's CubeJumpController.IsOnBoard.
    /// </summary>
    public bool IsCharacterOnBoard;

    Animator Ani;

    /// <summary>
    ///  手感临界范围
    /// </summary>
    public float SpringBackRange = 0.04f;

    /// <summary>
    /// cube宽度
    /// </summary>
    float ColliderWidth;

    GameObject colorChangeObj;

    void Start()
    {
        // The colorChange child is optional. Without it, the landing flash is skipped.
        if (transform.FindChild("colorChange") != null) colorChangeObj = this.transform.FindChild("colorChange").gameObject;
        Ani = GetComponent<Animator>();   
    }
    bool isLanded = false;

    
    Vector3 offset = Vector3.zero; 
    void OnCollisionEnter(Collision col)
    {
        // Rest stations never set isLanded, so they repeat this logic on every collision with the
        // player.
        if (col.gameObject.tag.Equals("CharacterCube")&&!isLanded)
        {
            if (CubeSkillProp != CubeSkill.RestStation)
            {
                if (colorChangeObj != null)
                {
                    colorChangeObj.SetActive(true);
                    // The flash child stays visible for 0.2 s before colorChangeEnd hides it.
                    Invoke("colorChangeEnd", 0.2f);
                }

                //增加状态标识符，避免重复执行
                isLanded = true;
            }
            
            switch (CubeSkillProp)
            {
                case CubeSkill.None:
                    AudioManager.PlaySkillEffect("Landing");
                    break;
                case CubeSkill.Fade:
                    AudioManager.PlayAudioEffect("Landing");
                    AudioManager.PlaySkillEffect("IceMelt");
                    break;
                case CubeSkill.Speedup:
                    AudioManager.PlayAudioEffect("Landing");
                    AudioManager.PlaySkillEffect("SpeedUp");
                    break;
                case CubeSkill.Slowdown:
                    AudioManager.PlayAudioEffect("Landing");
                    AudioManager.PlaySkillEffect("SlowDown");
                    break;
                case CubeSkill.RestStation:
                    AudioManager.PlayAudioEffect("Landing");
                    break;
                default:
                    break;
            }
            //同步跳跃方块积累数量
            GlobalManager.RoadjumpedCounter++;
            // CubeGenerator reads this counter and offers skill blocks only once it is above 5.
            GlobalManager.GloFirstGameJumpedCubeRoadCounter++;
            // Stops the player's running tweens, including those on its children, so the jump
            // motion does not keep moving it after landing.
            iTween.Stop(col.gameObject, true); //停止动画状态
            // The player becomes a child of this block's grandparent and moves with it. Its
            // localPosition.x below is measured in that object's space.
            col.gameObject.transform.parent = this.gameObject.transform.parent.parent;      // 将父子物体关联关系转移

            CubeJumpController cjc = col.gameObject.GetComponent<CubeJumpController>();
            cjc.CubeObject = this.gameObject;

            // The width comes from the world bounds of the first collider in this block or its
            // children. It is stored both here and in the controller.
            ColliderWidth = cjc.CubeObjWidth = this.gameObject.GetComponentInChildren<Collider>().bounds.size.x;
            cjc.isCubeCollision = true;     // 質点碰撞发生标志
            float characterWidth = col.gameObject.GetComponent<Collider>().bounds.size.x;

            if (CubeSkillProp == CubeSkill.RestStation)
            {
                IsCharacterOnBoard = true;
                col.gameObject.SendMessage("OnBoard");
            }
            else
            {
                float position = col.gameObject.transform.localPosition.x;

                //正常方块 角色位置位于方块上方 质点碰撞角色弹起
                if (Mathf.Abs(position) <= ColliderWidth / 2f)
                {
                    IsCharacterOnBoard = true;
                    col.gameObject.SendMessage("OnBoard");

                    // Skill effects trigger only when the player actually lands on the block,
                    // never on a fall.
                    if (CubeSkillProp != CubeSkill.None)    // 触发技能效果
                    {
                        PlayEffect();
                    }
                }
                    //  角色位置位于方块边缘以外 角色掉落
                else
                {
                    IsCharacterOnBoard = false;
                    col.gameObject.SendMessage("OnFalling");
                }
            }
            cjc.IsOnBoard = IsCharacterOnBoard;     // 角色站在方块盒上
            // SpringBack runs for both a landing and a fall.
            SpringBack();
        }
    }
    /// <summary>
    /// 颜色变化
    /// </summary>
    void colorChangeEnd()
    {
        // Checks for null because the colorChange child is optional.
        if (colorChangeObj != null && colorChangeObj.activeSelf)
        {
            colorChangeObj.SetActive(false);
        }
    }

    /// <summary>
    /// 载入技能效果
    /// </summary>
    void PlayEffect()
    {
        switch (CubeSkillProp)
        {
            case CubeSkill.None:
                break;
            case CubeSkill.Fade:
                fade();
                break;
            case CubeSkill.Speedup:
                speedup();
                break;
            case CubeSkill.Slowdown:
                slowdown();
                break;
            default:
                break;
        }
    }

    void fade()
    {
        // The block fades to fully transparent over 0.5 s, and its collider is disabled at the
        // same moment so nothing can stand on it afterwards.
        iTween.FadeTo(gameObject, 0, 0.5f);
        Invoke("disableCollider", 0.5f);
    }

    void disableCollider()
    {
        this.gameObject.GetComponent<Collider>().enabled = false;
    }

    /// <summary>
    /// 加速后续所有方块
    /// </summary>
    void speedup()
    {
        // Three levels up is expected to be the road object that holds CubeRoadController. A
        // different hierarchy breaks this lookup.
        GameObject cubeRoadObj = this.transform.parent.parent.parent.gameObject;
        iTween.Stop(cubeRoadObj, true);

        CubeRoadController cr = cubeRoadObj.GetComponent<CubeRoadController>();
        cr.CurrentObjState = CubeSkill.Speedup;

        // Built from DefaultMoveSpeed, not the current speed, so speedups do not stack. A default
        // of 4 gives 8 each time.
        cr.CubeMoveSpeed = cr.DefaultMoveSpeed * 2;
        foreach (Transform child in cubeRoadObj.transform)
        {
            //排除最后一个占位对象
            if (child.gameObject.tag.Equals("NextCubeObj"))
            {
                continue;
            }

            Hashtable args = new Hashtable();
            // Each block except the NextCubeObj placeholder is tweened 20 units along the road's x
            // direction, at the new speed and linearly.
            args.Add("amount", new Vector3(20 * cr.CubeMoveDir.x, 0f, 0f));
            args.Add("speed", cr.CubeMoveSpeed);
            args.Add("easetype", iTween.EaseType.linear);
            iTween.MoveAdd(child.gameObject, args);
        }
    }
    /// <summary>
    /// 减速后续所有方块
    /// </summary>
    void slowdown()
    {
        GameObject cubeRoadObj = this.transform.parent.parent.parent.gameObject;
        iTween.Stop(cubeRoadObj, true);

        CubeRoadController cr = cubeRoadObj.GetComponent<CubeRoadController>();
        cr.CurrentObjState = CubeSkill.Slowdown;

        // Also built from the default speed, so a default of 4 always gives 2.
        cr.CubeMoveSpeed = cr.DefaultMoveSpeed / 2;
        foreach (Transform child in cubeRoadObj.transform)
        {
            if (child.gameObject.tag.Equals("NextCubeObj"))
            {
                continue;
            }

            Hashtable args = new Hashtable();
            args.Add("amount", new Vector3(20 * cr.CubeMoveDir.x, 0f, 0f));
            args.Add("speed", cr.CubeMoveSpeed);
            args.Add("easetype", iTween.EaseType.linear);
            iTween.MoveAdd(child.gameObject, args);
        }
    }
    //未使用
    void restStation()
    {
        GameObject cubeRoadObj = this.transform.parent.parent.parent.gameObject;
        iTween.Stop(cubeRoadObj, true);

        CubeRoadController cr = cubeRoadObj.GetComponent<CubeRoadController>();
        cr.CurrentObjState = CubeSkill.RestStation;

        cr.CubeMoveSpeed = 0;
        foreach (Transform child in cubeRoadObj.transform)
        {
            if (child.gameObject.tag.Equals("NextCubeObj"))
            {
                continue;
            }

            Hashtable args = new Hashtable();
            args.Add("amount", new Vector3(20 * cr.CubeMoveDir.x, 0f, 0f));
            args.Add("speed", cr.CubeMoveSpeed);
            args.Add("easetype", iTween.EaseType.linear);
            iTween.MoveAdd(child.gameObject, args);
        }
    }

    public void SpringBack()
    {
        // Rest stations never shake. Ani is fetched in Start, so this block needs an Animator with
        // a canShake parameter.
        if (CubeSkillProp == CubeSkill.RestStation)
        {
            return;
        }

        Ani.SetBool("canShake", true);
    }

    /// <summary>
    /// 暂未使用
    /// </summary>
    void stopShake()
    {
        Ani.SetBool("canShake", false);
    }
}
