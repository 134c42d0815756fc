/*
 * A serializable node of an action graph, holding the data an editor draws and that a runtime
 * steps through. Init fixes the node's id and type and sizes its parameter arrays for that type.
 * LinkWith keeps one outgoing NodeLink per output slot and keeps each target's conditions count of
 * incoming links, and GetLinkedNode follows a slot through the graph to the next node. The
 * position helpers convert between the stored rect, which is kept free of the graph's DrawOffset,
 * and drawn coordinates. At run time Update and ActionCheckEnd forward to an attached
 * BaseGameAction, which is not saved with the node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

#region Action Node

/// <summary>
/// 配置动作节点信息
/// </summary>
[Serializable]
public class ActionNode
{

    /// <summary>
    /// Runs one tick of the attached action; with no action assigned it does nothing, so callers
    /// need no null check.
    /// </summary>
    public void Update()
    {
        if (action != null)
        {
            action.Update();
        }
    }

    /// <summary>
    /// Empty body: the passed GameObject is not used.
    /// </summary>
    public void ActionInit(GameObject go)
    {
    }

    /// <summary>
    /// Returns true when no action is attached, so such a node reports itself finished on the first
    /// check.
    /// </summary>
    public bool ActionCheckEnd()
    {
        if (action != null)
        {
            return action.CheckEnded();
        }
        else return true;
    }

    /// <summary>
    /// Empty body; calling it changes no state.
    /// </summary>
    public void StartInit()
    {
    }

    /// <summary>
    /// One outgoing edge. outSlot names the output it leaves from, and the target is stored as an
    /// id, not a reference, and looked up through ActionGraph.GetNode each time the link is
    /// followed.
    /// </summary>
    [Serializable]
    public class NodeLink
    {
        public int outSlot; //输出IO端口事件
        public int targetNodeID; //目标节点结束之后,执行的动作节点
    }

    //动作状态
    public enum ActionState
    {
        /// <summary>
        /// The explicit values keep the stored numbers fixed even if members are reordered.
        /// </summary>
        WaitStart = 0,
        Init = 1,
        Update = 2,
        Runing = 3,
        Ended = 4,
    }

    //动作节点类型
    public enum Type
    {
        /// <summary>
        /// Unity saves enum fields as their integer value, so inserting or removing a member shifts
        /// the type of every saved node after that point; new members belong at the end.
        /// </summary>
        Start,
        End,
        CameraAnimaion,
        SpawnMonster,
        WaitMonsterDeath,
        PlayerRunByWay,
        WaitTriggerAction,
        EnableTrigger,
        AddCollider,
        DestroyCollider,
        Combine,
        LoadLevel,
        WaitQuestAccept,
        WaitQuestComplete,
        PlayAnimation,
        PlayEffect,
        ChangeState,
        ShowDialogue,
        DuplicateFinish,
        WaitMonsterLifeDecrease,
        SimpleWayActon,
        HideGameObject,
        ShowGameObject,
        FinishTask,
        AcceptTask,
        ShakeCameara,
        ShowDirection,
        HideDirection,
        HideAttackBtn,
        ShowAttackBtn,
        ShowMessageTip,
        AddAttribute,
        AddDressEquip,
        BlackScreen,
        ShowBox,
        InitSkill,
        ActiveAnimator,
        AddRobot,
        KidsGuide,
        QTEUseNu,
        QTEBridge,
        QTELockKey,
        QTEOpenDoor,
        AsyncPVPStart,
        PlayVedio,
        ShowStartBattle,
        MoveOneObj,
        AttachOneToOne,
        TranslateCamera,
        ClimbTower,
        ShowTargetArrow,
        CameraAnimationNoBack,
        CameraAnimationBack,
        ShowLevelEffect,
        ChangeAnimator,
        MoveGameObject,
        ActiveMonsterAI,
        PlayStory,
    }

    public ActionNode GetLinkedNode(ActionGraph graph, int outSlot)
    {
        // LinkWith keeps at most one link per slot, so the first match is the only one. A slot
        // with no link yields null; otherwise the result is whatever the graph returns for the
        // target id.
        NodeLink link = outputs.FirstOrDefault(l => l.outSlot == outSlot);
        if (link != null)
        {
            return graph.GetNode(link.targetNodeID);
        }

        return null;
    }

    //初始化不同类型的动作节点
    public void Init(int ID, Type type)
    {
        // Re-initialising resets id and type and drops every outgoing link. conditions keeps its
        // count, and any array that the chosen case does not assign keeps its old contents, which
        // are empty arrays on a fresh node.
        id = ID;
        this.type = type;
        outputs = new List<NodeLink>();

        // Each case gives one type its array layout, and only the arrays a case names are
        // replaced; for example Combine gets an f_data of length 1 and leaves data, i_data and
        // toggle as they were.
        switch (type)
        {
            // The three camera-animation types share one layout: two strings, two flags and two
            // floats.
            case Type.CameraAnimaion:
                data = new string[] { string.Empty, string.Empty }; //0 资源名称， 1 还原相机目标物体);
                toggle = new bool[2];
                f_data = new float[2];
                break;

            case Type.CameraAnimationNoBack:
                data = new string[] { string.Empty, string.Empty }; //0 资源名称， 1 还原相机目标物体);
                toggle = new bool[2];
                f_data = new float[2];
                break;

            case Type.CameraAnimationBack:
                data = new string[] { string.Empty, string.Empty }; //0 资源名称， 1 还原相机目标物体);
                toggle = new bool[2];
                f_data = new float[2];
                break;

            case Type.SpawnMonster:
                i_data = new int[1]; //摆放类型
                f_data = new float[1];
                break;
            case Type.WaitMonsterDeath:
                i_data = new int[1];
                f_data = new float[1];
                break;
            case Type.PlayerRunByWay:
                data = new string[] { string.Empty };
                f_data = new float[1];
                break;
            case Type.WaitTriggerAction:
                f_data = new float[1]; //时间                                    
                break;

            case Type.EnableTrigger:
                i_data = new int[1];
                f_data = new float[1];
                break;

            case Type.AddCollider:
                i_data = new int[1];
                f_data = new float[1];
                break;

            case Type.DestroyCollider:
                i_data = new int[1];
                f_data = new float[1];
                break;


            case Type.Combine:
                f_data = new float[1];
                break;

            case Type.LoadLevel:
                i_data = new int[2];
                f_data = new float[1];
                break;

            case Type.WaitQuestAccept:
                i_data = new int[1];
                f_data = new float[1];
                break;

            case Type.WaitQuestComplete:   //等待完成
                i_data = new int[1];       //任务类型
                f_data = new float[1];
                break;

            case Type.PlayAnimation:
                data = new string[] { string.Empty, string.Empty };
                // The three floats start as 0, 1, 0, so the middle slot defaults to 1 rather than
                // 0; the QTE cases below use the same pattern.
                f_data = new float[]{0,1, 0};
                toggle = new bool[1];
                break;

            case Type.PlayEffect:
                data = new string[] { string.Empty };
                f_data = new float[1];
                toggle = new bool[1];
                break;

            case Type.ChangeState:
                data = new string[] { string.Empty };
                i_data = new int[3];
                f_data = new float[1];
                break;

            case Type.ShowDialogue:
                i_data = new int[1];
                f_data = new float[1];
                break;

            case Type.DuplicateFinish:
                f_data = new float[1];
                // The single flag starts set, unlike most cases here, where new bool arrays start
                // false.
                toggle = new bool[]{true};
                break;

            case Type.WaitMonsterLifeDecrease:
                f_data = new float[2];
                i_data = new int[1];
                break;

            case Type.SimpleWayActon:
                toggle = new bool[1];
                data = new string[] { string.Empty, string.Empty, string.Empty};
                f_data = new float[2];
                break;

            case Type.HideGameObject:
                f_data = new float[1];
                data = new string[] { string.Empty };
                break;

            case Type.ShowGameObject:
                f_data = new float[1];
                data = new string[] { string.Empty };
                break;

            case Type.AcceptTask:
                i_data = new int[1];
                f_data = new float[1];
                break;

              case Type.FinishTask:
                i_data = new int[1];
                f_data = new float[1];
                break;

            case Type.ShakeCameara:
                data = new string[] { string.Empty };
                f_data = new float[1];
                break;

            case Type.ShowDirection:
                f_data = new float[1];
                i_data = new int[1];
                break;

            case Type.HideDirection:
                f_data = new float[1];
                i_data = new int[1];
                break;

            case Type.ShowMessageTip:
                i_data = new int[1];
                f_data = new float[1];
                break;

            case Type.AddAttribute:
                f_data = new float[1];
                i_data = new int[2];
                toggle = new bool[1] { true };
                break;

            case Type.AddDressEquip:
                f_data = new float[1];
                // Both ints start at -1 instead of 0, and the flag starts set.
                i_data = new int[2] {-1, -1};
                toggle = new bool[1] { true };
                break;

            case Type.BlackScreen:
                f_data = new float[4];
                i_data = new int[1];
                toggle = new bool[1];
                break;

            case Type.ShowBox:
                f_data = new float[1];
                data = new string[]{string.Empty, string.Empty};
                i_data = new int[1];
                break;

            case Type.InitSkill:
                f_data = new float[1]; 
                break;
            case Type.ActiveAnimator:
                f_data = new float[1];
                i_data = new int[1];
                break;

            case Type.AddRobot:
                f_data = new float[1];
                i_data = new int[1];
                break;

            case Type.KidsGuide:
                // The largest layout here: eight floats and six ints.
                f_data = new float[8];
                i_data = new int[6];
                break;

            case Type.QTEUseNu:
                data = new string[] {string.Empty,  string.Empty};
                // Only QTEUseNu fills data_other; every other type keeps whatever data_other held
                // before.
                data_other = new string[] { string.Empty,  string.Empty};
                f_data = new float[]{0, 1, 0};
                toggle = new bool[1]; 
            break;

            case Type.QTEBridge:
                data = new string[] {string.Empty, string.Empty};
                f_data = new float[]{0, 1, 0};
                toggle = new bool[1];
            break;

            case Type.QTELockKey:
                data = new string[] {string.Empty,  string.Empty};
                f_data = new float[]{0, 1, 0};
                toggle = new bool[1]; 
            break;

            case Type.QTEOpenDoor:
                data = new string[] {string.Empty,  string.Empty};
                f_data = new float[]{0, 1, 0};
                toggle = new bool[1]; 
                break;

            case Type.AsyncPVPStart:
                f_data = new float[2];
                break;

            case Type.PlayVedio:
                f_data = new float[1];
            break;

            case Type.ShowStartBattle:
                f_data = new float[1];
            break;

            case Type.MoveOneObj:
                data = new string[]{string.Empty, string.Empty};
                // Two floats start as 0 and 1.
                f_data = new float[]{0,1};
                break;
            
            case Type.AttachOneToOne:
                data = new string[]{string.Empty, string.Empty, string.Empty};
                f_data = new float[1];
                break;

            case Type.TranslateCamera:
                f_data = new float[9];
                // i_data holds a single value that starts at 1.
                i_data = new int[] { 1 };
                toggle = new bool[2];
                break;

            case Type.ShowLevelEffect:
                f_data = new float[2];
                data = new string[] { string.Empty };
                break;
            case Type.ChangeAnimator:
                toggle = new bool[1];
                data = new string[] { string.Empty, string.Empty,string.Empty};
                f_data = new float[1];
                break;
            case Type.MoveGameObject:
                data = new string[] { string.Empty, string.Empty};
                f_data = new float[1];
                break;
            case Type.ActiveMonsterAI:
                f_data = new float[1]; 
                toggle = new bool[]{true};
                data = new string[]{string.Empty};
                break;
            case Type.PlayStory:
                f_data = new float[1];
                data = new string[]{string.Empty};
                break;
            // Start gets only one flag; its other arrays are left untouched.
            case Type.Start:  
                toggle = new bool[1];
                break;
			// Reached by End, HideAttackBtn, ShowAttackBtn, ClimbTower and ShowTargetArrow, the
			// types with no case above. They get one float at 0 and two ints at 0.
			default:
                f_data = new float[1] {0};
                i_data = new int[2] { 0, 0 };
                break;
        }

    }

    //种子构建链接节点
    public void LinkWith(ActionGraph graph, ActionNode targetNode, int OnOutputSlot, bool removePrevLink)
    {
        // A node never links to itself; the call returns without changing anything.
        if (targetNode == this)
            return;
        
        // Without removePrevLink an existing link on the slot wins: the call returns, and the new
        // target's conditions is not raised.
        if(!removePrevLink)
        {
            if (outputs.Any( link => link.outSlot == OnOutputSlot)) return;
           
        }
        else
        {
            // With removePrevLink the old target loses one condition, then every link on the slot
            // is dropped. For example, if A's slot 0 points to B and is relinked to C, B goes from
            // 1 to 0 and C from 0 to 1; relinking it to B itself leaves B at 1.
            NodeLink link = 
                outputs.FirstOrDefault(link1 => link1.outSlot == OnOutputSlot);

            if (link != null)
            {
                //获取前一个目标节点
                ActionNode previousTargetNode = graph.GetNode(link.targetNodeID);
                if (previousTargetNode != null)
                    previousTargetNode.conditions--;
            }

            outputs.RemoveAll(link1 => link1.outSlot == OnOutputSlot);
        }


        // Both branches leave exactly one link on the slot after this add, which GetLinkedNode
        // relies on.
        outputs.Add(new NodeLink() { targetNodeID = targetNode.id, outSlot = OnOutputSlot });
        targetNode.conditions++;
    }

    //cs修改node大小
    public static Rect GetNodeDefaultRect(ActionNode node, Vector2 pos)
    {
        // Starts as a 60 by 40 rect at pos and takes a width by type: 180 by default, 120 for
        // Combine, LoadLevel and PlayEffect, and 200 for WaitMonsterLifeDecrease. It is then
        // shifted so that pos ends up at its centre.
        Rect r = new Rect(pos.x, pos.y, 60f, 40f);

        switch (node.type)
        {
            case Type.CameraAnimaion:
                r.width = 180;
                break;
            case Type.SpawnMonster:
                r.width = 180;
                break;
            case Type.WaitQuestComplete:
                r.width = 180;
                break;
            case Type.PlayerRunByWay:
                r.width = 180;
                break;
            case Type.EnableTrigger:
                r.width = 180;
                break;
            case Type.AddCollider:
                r.width = 180;
                break;
            case Type.DestroyCollider:
                r.width = 180;
                break;
            case Type.WaitTriggerAction:
                r.width = 180;
                break;
            case Type.Combine:
                r.width = 120;
                // Combine grows by 20 per choice after the first, matching the 20-unit step
                // between output slots in OutputPosition; three choices give a height of 40 + 2 *
                // 20 = 80.
                if (node.choices.Count > 0)
                {
                    r.height += (node.choices.Count - 1) * 20;
                }
                break;
            case Type.LoadLevel:
                r.width = 120;
                break;
            case Type.WaitQuestAccept:
                r.width = 180;
                break;
            case Type.WaitMonsterDeath:
                r.width = 180;
                break;
            case Type.PlayAnimation:
                r.width = 180;
                break;
            case Type.PlayEffect:
                r.width = 120;
                break;
            case Type.ChangeState:
                r.width = 180;
                break;
            case Type.ShowDialogue:
                r.width = 180;
                break;
            case Type.DuplicateFinish:
                r.width = 180;
                break;
            case Type.WaitMonsterLifeDecrease:
                r.width = 200;
                break;
            default:
                r.width = 180;
                break;
        }
        // Centring example: Combine with three choices at pos (300, 200) has width 120 and height
        // 80, so x becomes 240 and y becomes 160.
        r.x -= r.width * 0.5f;
        r.y -= r.height * 0.5f;
        return r;
    }


    public Rect GetRectInGraph(ActionGraph graph)
    {
        // position is stored without the graph's DrawOffset. Adding the offset here gives where
        // the node is drawn, and SetRectInGraph subtracts it again, so the two methods round-trip.
        Rect r = position;
        r.x += graph.DrawOffset.x;
        r.y += graph.DrawOffset.y;

        return r;
    }

    public void SetRectInGraph(ActionGraph graph, Rect r)
    {
        position = r;
        position.x -= graph.DrawOffset.x;
        position.y -= graph.DrawOffset.y;
    }

    public Vector2 GetPositionInGraph(ActionGraph graph)
    {
        return new Vector2(position.x + graph.DrawOffset.x, position.y + graph.DrawOffset.y);
    }

    public Vector2 GetCenterPositionInGraph(ActionGraph graph)
    {
        Vector2 stemPoint = GetPositionInGraph(graph);
        // Adds half the stored width and height to the offset top-left corner.
        return new Vector2(stemPoint.x + position.width * 0.5f, stemPoint.y + position.height * 0.5f);
    }

    public Vector2 OutputPosition(int slot)
    {
        // Offset from the node's top-left corner: x is the right edge, and y is 26 for slot 0 plus
        // 20 per slot, so slot 2 sits at (width, 66).
        Vector2 ret = new Vector2(position.width, 26);
        ret.y += slot * 20;
        return ret;
    }

    //链接节点
    public Vector2 OutputPositionInGraph(ActionGraph graph, int slot)
    {
        // The same slot point in graph coordinates: the offset top-left corner plus the local slot
        // offset.
        return GetPositionInGraph(graph) + OutputPosition(slot);
    }

    //输入节点信号得位置
    public Vector2 InputPositionInGraph(ActionGraph graph)
    {
        // The single input point sits on the left edge, 8 below the top.
        Vector2 pos = GetPositionInGraph(graph);
        pos.y += 8;
        return pos;
    }

    //类型，可参照 levelFlowNodeTypes
    public ActionNode.Type type;

    //字符串，可以用于内存配置路径
    public string comment = string.Empty;

    //节点id
    public int id;


    /// <summary>
    /// Holds one link per output slot, kept that way by LinkWith; Init replaces the whole list.
    /// </summary>
    public List<NodeLink> outputs = new List<NodeLink>(0);
    public int preNodeNum;
    /// <summary>
    /// Counts incoming links: LinkWith adds one for each new link to this node and takes one away
    /// when a link to it is replaced.
    /// </summary>
    public int conditions;//触发条件

    /// <summary>
    /// Init sizes these parameter arrays per type and they are read by index, so what a slot holds
    /// depends on the node's type.
    /// </summary>
    public string[] data = new string[0]; //不同动作类型对应预制路径
    public string[] data_other = new string[0];
    public bool[] toggle = new bool[0];
    public int[] i_data = new int[0];//类型
    public float[] f_data = new float[0]; //时间
    /// <summary>
    /// Init never resizes o_data.
    /// </summary>
    public Object[] o_data = new Object[0];

    /// <summary>
    /// Not serialized, so it is absent after loading until code assigns it; Update and
    /// ActionCheckEnd treat null as no action.
    /// </summary>
    [NonSerialized]
    public BaseGameAction action;

    /// <summary>
    /// These fields are not serialized either and hold working state only.
    /// </summary>
    [NonSerialized]
    public GameObject playAnimGameobject;
    [NonSerialized]
    public int selectedAnim = 0;
    [NonSerialized]
    public List<string> playAnimName = new List<string>();

    //添加对方动作
    [NonSerialized] 
    public GameObject playAnimGameobjectOther;

    [NonSerialized] 
    public int selectedAnimOther;

    [NonSerialized] 
    public List<string> playAnimNameOther = new List<string>();

    [NonSerialized]
    public GameObject simpleWayGameobject;

    [NonSerialized]
    public int selectedEasyType = 0;
    [NonSerialized]
    public int selectedLoopType = 0;

    //组合选择
    public List<string> choices = new List<string>(0);

    #region Editor Data

    /// <summary>
    /// Stored relative to the graph, without DrawOffset; it is read and written through the InGraph
    /// helpers above.
    /// </summary>
    public Rect position;
    public ActionState state;

    #endregion
}

#endregion
