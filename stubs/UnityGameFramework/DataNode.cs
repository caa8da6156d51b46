// Stand-in for GameFramework's data nodes: IDataNode and UnityGameFramework's DataNodeComponent (a tree addressed by "a.b" paths).
using System.Collections.Generic;
using GameFramework;
using GameFramework.DataNode;

namespace GameFramework.DataNode
{
    public interface IDataNode
    {
        string Name { get; }
        T GetData<T>() where T : Variable;
        void SetData<T>(T data) where T : Variable;
        int ChildCount { get; }
        IDataNode GetChild(int index);
        IDataNode GetOrAddChild(string name);
    }

    internal sealed class DataNode : IDataNode
    {
        private readonly List<DataNode> m_Childs = new List<DataNode>();
        private Variable m_Data;

        public DataNode(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public T GetData<T>() where T : Variable => (T)m_Data;
        public Variable GetData() => m_Data;
        public void SetData<T>(T data) where T : Variable => m_Data = data;
        public int ChildCount => m_Childs.Count;
        public IDataNode GetChild(int index) => m_Childs[index];
        public void Clear() => m_Childs.Clear();
        public void RemoveChild(string name) => m_Childs.RemoveAll(c => c.Name == name);

        public DataNode GetChild(string name) => m_Childs.Find(c => c.Name == name);

        public IDataNode GetOrAddChild(string name)
        {
            DataNode node = GetChild(name);
            if (node == null) m_Childs.Add(node = new DataNode(name));
            return node;
        }
    }
}

namespace UnityGameFramework.Runtime
{
    public sealed class DataNodeComponent : GameFrameworkComponent
    {
        private readonly DataNode m_Root = new DataNode("<Root>");

        public IDataNode GetNode(string path)
        {
            DataNode node = m_Root;
            // Paths are split only on '.', so "a/b" names a single child here, whereas
            // GameFramework's data node manager also splits paths on '/' and '\'.
            foreach (string name in path.Split('.'))
            {
                node = node.GetChild(name);
                if (node == null) return null;
            }
            return node;
        }

        public IDataNode GetOrAddNode(string path)
        {
            IDataNode node = m_Root;
            foreach (string name in path.Split('.')) node = node.GetOrAddChild(name);
            return node;
        }

        public void RemoveNode(string path)
        {
            int index = path.LastIndexOf('.');
            ((DataNode)(index < 0 ? m_Root : GetNode(path.Substring(0, index))))?.RemoveChild(path.Substring(index + 1));
        }

        public T GetData<T>(string path) where T : Variable => GetNode(path).GetData<T>();
        public Variable GetData(string path) => ((DataNode)GetNode(path)).GetData();
        public void SetData<T>(string path, T data) where T : Variable => GetOrAddNode(path).SetData(data);
        public void Clear() => m_Root.Clear();
    }
}
