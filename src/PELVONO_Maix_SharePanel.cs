/*
 * This fills a share card for the player. Share chooses between the summary of all units (unit 0)
 * and a single unit. Both views load the avatar asynchronously and set the name, stars, a
 * five-axis radar, the stats and a target text from TagrtetData. The completion callback stored by
 * Share runs only at the end of loadurlimage. If the prop lookup returns a nonzero code, no image
 * loads and the callback never fires. Awake publishes the component as a static Instance.
 */
using DG.Tweening;
using ETHotfix;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SharePanel : MonoBehaviour
{
    public Image headImage;
    public Text nameLabel;
    public Text unitTitleLabel;
    public Text currentUnitLabel;
    public GameObject[] stars;
    public Transform[] scoreLvl;
    public PolygonImage radarUI;
    public Text dayLabel;
    public Text unitsLabel;
    public Text brainLabel;
    public Text targetLabel;

    /// <summary>
    /// Share stores this callback, and loadurlimage invokes it after setting each avatar sprite.
    /// </summary>
    Action completeAction;

    /// <summary>
    /// Each Awake overwrites this, so with several SharePanels it points at the last one awoken.
    /// </summary>
    public static SharePanel Instance;
    void Awake()
    {
        Instance = this;
    }

    void Start()
    {

    }

    public void Share(int unit, Action complete)
    {
        completeAction = complete;
        // A unit of 0 selects the summary of all completed units.
        if (unit == 0)
        {
            ShowAllUnit();
            return;
        }
        ShowUnit(unit);
    }

    // 显示某个单元
    void ShowUnit(int unit)
    {
        // The argument is discarded and the unit comes from the current play mode. Share's unit
        // value only picks the single-unit view over the summary.
        unit = GetUnit();
        string data = SingletonMono<DataMgr>.Instance.GetHeadImg();
        // A head-image value that contains "http" is loaded directly. Anything else is treated as
        // a prop code, and its image URL has to be looked up first.
        if (data.Contains("http"))
        {
            StartCoroutine(loadurlimage(data));
        }
        else
        {
            // 显示表情图片
            UF_GetPropDetailsRequest req = new UF_GetPropDetailsRequest();
            req.appCode = SingletonMono<GlobalConfig>.Instance.appCode;
            req.propCode = data;
            WebMgr.GetPropInfoByCode(req, (res) =>
            {
                if (res.code == 0)
                {
                    string faceImgUrl = WebMgr.imageUrlPrefix + res.Image1Url;
                    StartCoroutine(loadurlimage(faceImgUrl));
                }
            });
        }


        nameLabel.text = SingletonMono<DataMgr>.Instance.GetNickName();
        currentUnitLabel.text = unit + "单元";
        // The first uitStars objects are shown and the rest are hidden. For example, 2 stars
        // across 3 objects shows indexes 0 and 1.
        int uitStars = ScoreDataMgr.GetUnitStars(unit);
        for (int i = 0; i < stars.Length; i++)
        {
            if (i < uitStars)
            {
                stars[i].SetActive(true);
            }
            else
            {
                stars[i].SetActive(false);
            }
        }
        unitTitleLabel.text = "今日完成第                   课程";

        PolygonImageEdge edge = radarUI.edgeWeights;
        // This order fixes which radar axis and scoreLvl slot each score goes to. With five
        // entries, scoreLvl and edge.Weights need at least five slots.
        List<int> levels = new List<int>() {
                SingletonMono<ScoreDataMgr>.Instance.GetUnitScoreDic(unit)[ScoreTypeEnum.Observe],  //  观察力
                SingletonMono<ScoreDataMgr>.Instance.GetUnitScoreDic(unit)[ScoreTypeEnum.Judge],   // 判断力
                SingletonMono<ScoreDataMgr>.Instance.GetUnitScoreDic(unit)[ScoreTypeEnum.Math],  // 数学思维
                SingletonMono<ScoreDataMgr>.Instance.GetUnitScoreDic(unit)[ScoreTypeEnum.Logic],  // 逻辑性
                SingletonMono<ScoreDataMgr>.Instance.GetUnitScoreDic(unit)[ScoreTypeEnum.Memory]    // 记忆力
            };

        for (int i = 0; i < levels.Count; i++)
        {
            Singleton<UITool>.Instance.RadarScoreLvlUI(scoreLvl[i], levels[i]);
        }

        for (int i = 0; i < levels.Count; i++)
        {
            // A score of 75 becomes a weight of 0.75.
            edge.Weights[i] = levels[i] / 100f;
        }
        // The polygon is redrawn only after all the weights are set.
        radarUI.Refresh();

        dayLabel.text = SingletonMono<DataMgr>.Instance.GetLearnDays().ToString();
        unitsLabel.text = Singleton<GradeDataMgr>.Instance.Unit.ToString();
        brainLabel.text = SingletonMono<ScoreDataMgr>.Instance.GetLearningAbility().ToString();
        // Only the target text uses this fallback, because the stars and radar above already used
        // the unit as it was. Index unit-1 stays in range: unit 0 falls back to 1 and reads index
        // 0.
        if (unit < 1 || unit > TagrtetData.targets.Length)
        {
            unit = 1;
        }
        targetLabel.text = TagrtetData.targets[unit - 1];
    }

    // 显示所有已完成单元
    void ShowAllUnit()
    {
        string data = SingletonMono<DataMgr>.Instance.GetHeadImg();
        if (data.Contains("http"))
        {
            StartCoroutine(loadurlimage(data));
        }
        else
        {
            // 显示表情图片
            UF_GetPropDetailsRequest req = new UF_GetPropDetailsRequest();
            req.appCode = SingletonMono<GlobalConfig>.Instance.appCode;
            req.propCode = data;
            WebMgr.GetPropInfoByCode(req, (res) =>
            {
                if (res.code == 0)
                {
                    string faceImgUrl = WebMgr.imageUrlPrefix + res.Image1Url;
                    StartCoroutine(loadurlimage(faceImgUrl));
                }
            });
        }

        nameLabel.text = SingletonMono<DataMgr>.Instance.GetNickName();
        // The summary labels the unit before UnitChallenge, so UnitChallenge 5 shows "4单元".
        currentUnitLabel.text = (Singleton<GradeDataMgr>.Instance.UnitChallenge - 1) + "单元";
        int sStars = ScoreDataMgr.GetStars();
        for (int i = 0; i < stars.Length; i++)
        {
            if (i < sStars)
            {
                stars[i].SetActive(true);
            }
            else
            {
                stars[i].SetActive(false);
            }
        }
        unitTitleLabel.text = "总共完成                    课程";

        PolygonImageEdge edge = radarUI.edgeWeights;
        List<int> levels = new List<int>() {
                SingletonMono<ScoreDataMgr>.Instance.GetScoreDic()[ScoreTypeEnum.Observe],  //  观察力
                SingletonMono<ScoreDataMgr>.Instance.GetScoreDic()[ScoreTypeEnum.Judge],   // 判断力
                SingletonMono<ScoreDataMgr>.Instance.GetScoreDic()[ScoreTypeEnum.Math],  // 数学思维
                SingletonMono<ScoreDataMgr>.Instance.GetScoreDic()[ScoreTypeEnum.Logic],  // 逻辑性
                SingletonMono<ScoreDataMgr>.Instance.GetScoreDic()[ScoreTypeEnum.Memory]    // 记忆力
            };

        for (int i = 0; i < levels.Count; i++)
        {
            Singleton<UITool>.Instance.RadarScoreLvlUI(scoreLvl[i], levels[i]);
        }

        for (int i = 0; i < levels.Count; i++)
        {
            edge.Weights[i] = levels[i] / 100f;
        }
        radarUI.Refresh();

        dayLabel.text = SingletonMono<DataMgr>.Instance.GetLearnDays().ToString();
        unitsLabel.text = Singleton<GradeDataMgr>.Instance.Unit.ToString();
        brainLabel.text = SingletonMono<ScoreDataMgr>.Instance.GetLearningAbility().ToString();
        // This uses the same derivation as the label. UnitChallenge 1 gives 0, which falls back to
        // unit 1 for the target text.
        int unit = (Singleton<GradeDataMgr>.Instance.UnitChallenge - 1);
        if (unit < 1 || unit > TagrtetData.targets.Length)
        {
            unit = 1;
        }
        targetLabel.text = TagrtetData.targets[unit-1];
    }

    /// <summary>
    /// The unit depends on the play mode: DayTask uses Unit, DayTaskRestart uses CurrentReviewUnit
    /// and DayTaskClg uses ClgUnit, which AutoUnitManager's DayTaskReview sets. Every other mode
    /// gives 1.
    /// </summary>
    int GetUnit()
    {
        int unit = 1;
        if (SingletonMono<DataMgr>.Instance.GamePlayMode.Equals(GamePlayModeEnum.DayTask))
        {
            unit = Singleton<GradeDataMgr>.Instance.Unit;
        }
        else if ((SingletonMono<DataMgr>.Instance.GamePlayMode.Equals(GamePlayModeEnum.DayTaskRestart)))
        {
            unit = Singleton<GradeDataMgr>.Instance.CurrentReviewUnit;
        }
        else if ((SingletonMono<DataMgr>.Instance.GamePlayMode.Equals(GamePlayModeEnum.DayTaskClg)))
        {
            unit = Singleton<GradeDataMgr>.Instance.ClgUnit;
        }
        return unit;
    }

    private IEnumerator loadurlimage(string url)
    {

        //创建WWW对象获取网络图片资源
        WWW www = new WWW(url);
        yield return www;
        //获取网络图片
        Texture2D tex2d = www.texture;

        tex2d.wrapMode = TextureWrapMode.Clamp;

        Image img = headImage.gameObject.GetComponent<Image>();
        if (img == null)
            img = headImage.gameObject.AddComponent<Image>();

        // The sprite covers the whole texture and has a centred pivot.
        img.sprite = Sprite.Create(tex2d, new Rect(0, 0, tex2d.width, tex2d.height), new Vector2(0.5f, 0.5f));

        // The callback fires only once the avatar is in place. Because ShowUnit and ShowAllUnit
        // each start one load, it runs at most once per Share.
        if (completeAction != null)
        {
            completeAction();
        }
    }
}

/// <summary>
/// These are the per-unit target texts, each a few numbered lines joined by "\n". They are read at
/// index unit minus one.
/// </summary>
internal static class TagrtetData
{
    public static string[] targets = new string[] {"1.学习如何区别大小\n2.培养孩子的观察能力\n3.培养孩子的记忆力", "1.学习并掌握三种基本图形\n2.培养孩子的观察能力\n3.互动中激发孩子的学习兴趣", "1.学习一双/对的概念\n2.锻炼孩子的分析判断能力\n3.掌握大小顺序的规律",
                                                "1.学习如何区别长短\n2.培养孩子的观察能力\n3.锻炼孩子的记忆能力", "1.认识一些日常工具\n2.掌握ABAB序列的规律\n3.培养孩子的观察能力","1.培养孩子的归纳整理能力\n2.学习与掌握长短的能力\n3.掌握AABBAABB序列的规律","1.学习并复习图形形状\n2.初步了解七巧板的玩法。\n3.掌握高与矮的概念，理解不同",
                                                "1.学习如何分类，分类的标准。\n2.掌握高矮顺序的规律。\n3.初步感知整体与局部的关系","1.学习一双/对的概念。（2个维度）\n2.掌握ABBABB序列的规律\n3.培养孩子的观察能力","1.初步认识对称图形\n2.掌握ABCABC序列的规律\n3.培养孩子的比较观察能力","1.进一步学习对称图形\n2.培养孩子的推理判断能力\n3.记忆3-4位数，锻炼记忆力",
                                                "1.学习粗与细的概念。\n2.锻炼孩子的分析推理能力。\n3.掌握如何进行粗细排序。", "1.学会使用人民币\n2.锻炼孩子统筹方法能力\n3.锻炼孩子的观察分析能力", "1.学会使用人民币\n2.锻炼孩子统筹方法能力\n3.锻炼孩子的观察分析能力", "1.巩固对上下和左右的认识\n2.锻炼孩子分析推理能力\n3.锻炼孩子的记忆力",
                                                "1.培养孩子空间观察能力\n2.锻炼孩子的细节观察能力\n3.锻炼孩子的记忆力\n4.理解整体和局部之间的关系", "1.理解行与列以及数字组合的关系\n2.锻炼听觉的观察和分辨力\n3.锻炼孩子分析推理能力\n4.锻炼孩子全局观察能力", "1.进一步学习行与列的概念\n2.初步学习旋转和方位的关系\n3.锻炼孩子颜色和方位的能力", "1.锻炼孩子十位数加法运算能力\n2.掌握基本的数字组合推理能力\n3.培养孩子想象力和空间感\n4.加强孩子的记忆能力",
                                                "1.掌握进阶序列的规律\n2.培养孩子对先后关系的推理\n3.提升孩子对生活的认知能力","1.锻炼孩子手眼协调能力\n2.锻炼孩子的观察能力和专注力\n3.加强孩子的记忆能力\n4.锻炼孩子空间想象能力", "1.锻炼孩子的连续加减运算能力\n2.锻炼孩子手眼协调能力\n3.学会不同视角观察物体\n4.培养孩子想象力和空间感", "1.锻炼孩子分析推理能力\n2.锻炼孩子空间观察能力\n3.加强孩子的推理判断能力\n4.加强孩子的记忆能力",
                                                "1.锻炼孩子的观察能力\n2.锻炼孩子手眼协调能力\n3.加强孩子的推理判断能力","1.锻炼孩子手眼协调能力\n2.锻炼孩子的连续加减运算能力\n3.初步学习镜面对称图形\n4.锻炼立体几何空间理解能力","1.初步了解七巧板的玩法\n2.加强孩子的记忆能力\n3.加强孩子对镜面对称图形的理解\n4.初步训练孩子对汉字的认识",
                                                "1.加强孩子的记忆能力\n2.加强孩子专注力的训练\n3.训练抽象数学的推理能力\n4.初步了解物体排列组合的规律","1.记忆3-4位数，锻炼孩子的记忆力\n2.加强孩子手眼协调能力训练\n3.训练100以内的数字大小对比", "1.锻炼孩子全局观察记忆能力\n2.加强孩子专注力的训练\n3.初步学习立体图形\n4.训练孩子的反应能力", "1.加强孩子对排列组合规律的认识\n2.训练孩子十位数的速算能力\n3.锻炼孩子的记忆力\n4.培养孩子的想象力和空间感",
                                                "1.培养孩子的专注力和反应力\n2.初步练习三个数连续加减法\n3.锻炼孩子对空间对称的理解"};
}
