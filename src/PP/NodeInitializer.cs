/*
 * Keeps the NodeInitializerData passed to its constructor and exposes it read-only through Data,
 * while the base InitNode leaves nodes unchanged.
 */
using UnityEngine;

namespace PP
{
    /// <summary>
    /// 节点的初始化器，可以对节点属性进行某种动态化的设置
    /// 开发者需要继承此类
    /// </summary>
    public class NodeInitializer
    {
        protected NodeInitializerData _data;

        public NodeInitializer(NodeInitializerData data)
        {
            _data = data;
        }

        public NodeInitializerData Data
        {
            get { return _data; }
        }

        public virtual void InitNode(PPNode node)
        {
        }
    }
	
}
