/*
 * Picks a random ordinary cube to turn into a fruit, first by random sampling inside an 8-row
 * window of the board and then by scanning every cube. It also arms the splash-time phase and
 * launches fish-power effects. The fish-power coordinates are passed through fields because the
 * coroutine is started by name.
 */
using UnityEngine;

public partial class GameEngine : MonoBehaviour {
    /*
      获取一个随机的对象未来准备
     */
    public GameObject GetARandomFruit(out int xCo, out int yCo) {
        GameCube selectedCube;

        //先在当前窗口范围内随机搜索可用的对象
        int tryTimes = 0;
        int randomIndex = 0;
        bool finded = false;
        xCo = 0;
        yCo = 0;

        // Up to 1000 random draws are made. Random.Range on ints excludes the upper bound, so rows
        // span _currentWindowStartRow to _currentWindowStartRow+7 and columns span 0 to colum-1.
        // Empty cells and special, chained or trapped cubes are rejected.
        do {
            tryTimes++;
            randomIndex = UnityEngine.Random.Range(_currentWindowStartRow, _currentWindowStartRow + 8);
            xCo = randomIndex;
            yCo = UnityEngine.Random.Range(0, colum);
            if (_cubeData[xCo, yCo] == null) { continue; }
            selectedCube = _cubeData[xCo, yCo].GetComponent(typeof(GameCube)) as GameCube;

            if (selectedCube.IsPowerCube()) { continue; }
            if (selectedCube.IsDiamondCube()) { continue; }
            if (selectedCube.IsEnemyCube()) { continue; }
            if (selectedCube.IsBugCube()) { continue; }
            if (selectedCube.IsPigCube()) { continue; }
            if (selectedCube.IsFlowerCube()) { continue; }
            if (selectedCube.IsChained()) { continue; }
            if (selectedCube.IsEggCube()) { continue; }


            if (selectedCube.Trapped) { continue; }

            finded = true;
            break;
        } while (tryTimes < 1000);
        // The fallback returns the first acceptable cube in allCubes order, taking its coordinates
        // from the cube itself rather than from the last draw.
        if (!finded) {
            //再从整个对象集合中搜索
            foreach (GameObject go in allCubes) {
                selectedCube = go.GetComponent(typeof(GameCube)) as GameCube;

                if (selectedCube.IsPowerCube())  continue;
                if (selectedCube.IsDiamondCube()) {continue; }                                                
                if (selectedCube.IsEnemyCube()) {continue; }
                if (selectedCube.IsBugCube()) {continue; }
                if (selectedCube.IsPigCube()) {continue; }
                if (selectedCube.IsFlowerCube()) {continue; }
                if (selectedCube.IsChained()) { continue; }


                if (selectedCube.Trapped) {continue; }

                xCo = selectedCube.GetCOX();
                yCo = selectedCube.GetCOY();

                return go;
            }
        } else {            
            // xCo and yCo still hold the accepted draw.
            return _cubeData[xCo, yCo];
        }

        // Null means nothing qualified; the out values then keep the last random draw.
        return null;
    }

    /*
     * 结特效,开始真正的鱼
     * */
    public void NotifySplashTimeStart() {
        _splashTime = true;
        // The step counter restarts, and its limit comes from the current stage's move count.
        _splashTimeIndex = 0;
        _splashMaxStep = StageManager.GetInstance().StageMoves;
    }
    public bool FishPowerDisplaying {
        // The getter reads the display count, while the setter writes a separate field, so setting
        // this does not change what it returns.
        get { return fishPowerDisplayCount > 0; }
        set { fishPowerDisplaying = value; }
    }
    public void TestFishPower(int t) {
        switch (t) {
            // Each case fires a preset effect at fixed cells; any other value does nothing.
            case 1: InvokeFishPower4At(3, 3, 2, 3, 4, 3, 5, 3); break;
            case 2: InvokeFishPowerCrossAt(3, 3, 3, 4, 3, 5, 2, 3, 1, 3); break;
            case 3: InvokeFishPower5At(3, 4, 3, 3, 3, 5, 3, 6, 3, 2, 1); break;
        }
    }
    public void InvokeFishPower4At(int x1, int y1, int x2, int y2, int x3, int y3, int x4, int y4) {
        // The coroutine is started by name with no arguments, so these fields must be set before
        // it runs.
        fpx1 = x1; fpx2 = x2; fpx3 = x3; fpx4 = x4;
        fpy1 = y1; fpy2 = y2; fpy3 = y3; fpy4 = y4;
        StartCoroutine("InvokeFishPower4AtCo");
    }
}
