
/*
 * Begin/End members bound two ID ranges: 3000–5000 for CS entries, 6000–9000 for SC entries.
 */
namespace XGame.Client.Packets {
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("ProtoGen", "2.3.0.277")]
  public enum CS_Protocol {
    eCS_PacketBegin = 3000,
    eCS_Test = 3001,
    eCS_PacketEnd = 5000,
    eSC_PacketBegin = 6000,
//定义协议
    eSC_Test = 6001,
    eSC_PacketEnd = 9000,
  }
  
}
