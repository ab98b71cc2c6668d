/*
 * Bundles what an expedition produced: the reward items, an optional drama id, the expedition
 * character and the expedition master. Each value is set in the constructor and can be changed
 * only from inside the class.
 */
namespace BrateVo.DotRike
{
  public class ExpeditionResult
  {
    public Item[] Rewards { get; private set; }
    public int? DramaId { get; private set; }
    public ExpeditionMaster ExpeditionMaster { get; private set; }
    public ExpeditionCharacter Character { get; private set; }

    public ExpeditionResult(Item[] rewards, int? dramaId, ExpeditionCharacter expeditionCharacter, ExpeditionMaster master)
    {
      Rewards = rewards;
      DramaId = dramaId;
      Character = expeditionCharacter;
      ExpeditionMaster = master;
    }
  }
}
