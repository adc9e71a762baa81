  /*
   * Given to Hilbert, these 26 values make ORDER_ 102 and a 103-sample delay line.
   */
  namespace Zentelix.Filter{

    public static class HilbertCoefficients
    {
      /// <summary>
      /// Hilbert copies its argument with ToArray, so later edits here don't reach a filter already
      /// built.
      /// </summary>
      public static float[] hm_ = new float[]
      {
        -0.009833444F, -0.003580821F, -0.004229203F, -0.004953943F,
        -0.005762467F, -0.006662313F, -0.007666442F, -0.008781395F,
        -0.01002926F,  -0.01142247F,  -0.01298412F,  -0.01474577F,
        -0.01674336F,  -0.01902507F,  -0.02165802F,  -0.02473635F,
        -0.02839156F,  -0.03281696F,  -0.03831073F,  -0.04535707F,
        -0.05479154F,  -0.06819629F,  -0.08896021F,  -0.1258997F,
        -0.2113496F,   -0.6363339F
      };
    }
  }
