using UnityEngine;

//常量脚本
public class ConstValue : MonoBehaviour
{
	//各种基础ID
	public const int baseActorId = 10000;
	/// <summary>
	/// Item ids start here, above actor ids.
	/// </summary>
	public const int baseItemId = 1000000;

	//最大好感度数值
	public const int maxFavor = 30000;
	//每个天地灵妙点的数据大小
	public const int baseWorldDateSize = 10;
	//每个房屋的数据大小
	public const int homeBuildingsDateSize = 20;

	//好感系统参数
	//好的社会属性数量
	public const int goodSocialSize = 12;
	//坏的社会属性数量
	public const int badSocialSize = 2;
	//最大小心值
	public const int maxXXValue = 200;

	//婴儿年龄
	public const int babyAge = 3;
	//换性格年龄
	public const int doChangeAge = 6;
	//父母年龄
	public const int fatherAge = 30;

	//角色最小年龄
	public const int actorMinAge = 14;
	//仓库的ID
	public const int warehouseId = -999;

	//角色的真气上限
	public const int maxMianQi = 8000;
	//功法等级的威力配置
	public const int gongFaPowerLevel = 5;
	//战斗中的技能数量
	public const int skillBattleObbs = 20;
	//技能属性参数
	//不同真气程度的真气伤害提高值
	public const int qiLevelDamage = 50;
	//不同真气程度的真气防御提高值
	public const int qiLevelDef = 20;

	//派系成员数量
	public const int brotherhoodSize = 9;

	//战斗确定方位的时间
	public const int maxBattleRange = 90;
	/// <summary>
	/// The battle timer ranges between maxBattleRange and this value.
	/// </summary>
	public const int minBattleRange = 20;

	/* 脸相数据板块 */
	//脸相部位数量
	public const int faceSize = 14;
	//基础脸相
	public const int baseFaceSize = 8;
	//脸相颜色数量
	public const int faceColorSize = 8;

	/* 世界地图规模 */
	//世界面积
	public const int worldMapSize = 55;

	/// <summary>
	/// Fixed game-wide count; changing it affects the data indexed by it.
	/// </summary>
	public const int cricketSize = 37;

	//使用的时间
	public const int readUseTime = 10;
	/// <summary>
	/// Study costs twice the time of reading.
	/// </summary>
	public const int syudyUseTime = 20;

	//最大的城镇规模
	public const int maxShopLevel = 5000;

	//生活相关
	//最大戒备值
	public const int maxWariness = 400;

	//武斗相关
	//出拳威力相关
	//内功转换拳力速率
	public const int doGongFaMoveTime = 90;
}
