/// <summary>
/// Values are implicit: critical is 0 and miss is 1, so a default value reads as critical.
/// </summary>
public enum Symbol
{
    critical,// 暂无其他定义
    miss//暂无其他定义
}
