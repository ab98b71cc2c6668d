using System;

namespace InGame
{
  /// <summary>
  /// ターン経過で実行する何らかの処理を表す
  /// </summary>
  public class Job
  {
    Func<int, bool> _action;

    public Job(Func<int, bool> action)
    {
      _action = action;
    }

    /// <summary>
    /// 終了したかどうか
    /// </summary>
    public bool Finished { get; private set; }

    /// <summary>
    /// ターンを更新する
    /// </summary>
    public void Update(int turn)
    {
      // Finished holds only the latest result, so a later false clears it again.
      Finished = _action(turn);
    }
  }
}
