/*
 * Handles player input on the board and the swapping and clearing of cubes. Drag code finds the
 * neighbour cell under the pointer with GetCubeByScreenPos and IsHitCube, tests it with
 * IsValidConnect, and uses CheckLineReverse to undo the last step of the selected line kept in
 * lineStack. Switch and ReSwitch swap two cubes and record the pair, so the swap can be reversed.
 * DestroyCube and DestroyCubeEx clear cells only inside the visible window of rows. Other methods
 * tint buttons, show the dragged-count label, react to the Escape key, and build or tear down
 * background tiles and particles.
 */
using System;
using UnityEngine;

public partial class GameEngine : MonoBehaviour {

    /// <summary>
    /// A bomb value of 1 selects bombButton, and any other value selects brushButton. The button is
    /// shown and tinted full white when enabled, or hidden and tinted 0.4 grey when disabled.
    /// </summary>
    public void EnableButton(int bomb, bool enable)
    {
        UISlicedSprite background;
        UISprite foreground;

        if (bomb == 1)
        {
            background = ((UISlicedSprite)bombButton.transform.FindChild("Background").GetComponent(typeof(UISlicedSprite)));
            foreground = ((UISprite)bombButton.transform.FindChild("Foreground").GetComponent(typeof(UISprite)));
            bombButton.gameObject.active = enable;

            if (enable)
            {
                background.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                foreground.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            }
            else
            {
                background.color = new Color(0.4f, 0.4f, 0.4f, 1.0f);
                foreground.color = new Color(0.4f, 0.4f, 0.4f, 1.0f);
            }
        }
        else
        {
            background = ((UISlicedSprite)brushButton.transform.FindChild("Background").GetComponent(typeof(UISlicedSprite)));
            foreground = ((UISprite)brushButton.transform.FindChild("Foreground").GetComponent(typeof(UISprite)));
            brushButton.gameObject.active = enable;

            if (enable)
            {
                background.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                foreground.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            }
            else
            {
                background.color = new Color(0.4f, 0.4f, 0.4f, 1.0f);
                foreground.color = new Color(0.4f, 0.4f, 0.4f, 1.0f);
            }
        }
    }

    /// <summary>
    /// lineStack holds the dragged line as x,y pairs, pushed x first, so the top pair is the last
    /// cell and the pair under it is the cell before. At least two pairs (four entries) are needed
    /// to step back.
    /// </summary>
    private bool CheckLineReverse(int xCo, int yCo)
    {
        if (lineStack.Count < 4)
        {
            return false;
        }

        // The pop order is the reverse of the push order. Every path that returns false pushes the
        // four values back in their original order, so the stack is left as it was.
        int lastY = (int)lineStack.Pop();
        int lastX = (int)lineStack.Pop();
        int festerlastY = (int)lineStack.Pop();
        int festerlastX = (int)lineStack.Pop();

        if (xCo < 0 || xCo >= row)
        {
            lineStack.Push(festerlastX);
            lineStack.Push(festerlastY);
            lineStack.Push(lastX);
            lineStack.Push(lastY);
            return false;
        }
        if (yCo < 0 || yCo >= colum)
        {
            lineStack.Push(festerlastX);
            lineStack.Push(festerlastY);
            lineStack.Push(lastX);
            lineStack.Push(lastY);
            return false;
        }
        if (_cubeData[xCo, yCo] == null)
        {
            lineStack.Push(festerlastX);
            lineStack.Push(festerlastY);
            lineStack.Push(lastX);
            lineStack.Push(lastY);
            return false;
        }
        GameCube script = (_cubeData[xCo, yCo].GetComponent(typeof(GameCube))) as GameCube ;
        if (!script.Selected)
        {
            lineStack.Push(festerlastX);
            lineStack.Push(festerlastY);
            lineStack.Push(lastX);
            lineStack.Push(lastY);
            return false;
        }
        // Only moving back onto the second-to-last cell counts as a reversal. Example: with the
        // stack ending 2,3,2,4, the last cell is (2,4) and the one before is (2,3). Dragging to
        // (2,3) drops (2,4) from the line, and (2,3) becomes the drag end again.
        if (xCo == festerlastX && yCo == festerlastY)
        {
            _lastDragX = festerlastX;
            _lastDragY = festerlastY;
            lineStack.Push(_lastDragX);
            lineStack.Push(_lastDragY);
            // The cell being returned to gets selected type 0, and the dropped cell is unselected.
            // The power-cube count and the selection count both go down by one, so they stay
            // matched to the line.
            script.SetSelectedType(0);    
            script = (_cubeData[lastX, lastY].GetComponent(typeof(GameCube))) as GameCube;
            script.Selected = false;
            if (script.IsPowerCube())
            {
                shadowPowerSelectedNum--;
            }
            _selectedJewels--;
            ShowShadowAt(-1, -1);
            NotifyCubeDeselected(_lastDragX, _lastDragY);

            return true;
        }

        lineStack.Push(festerlastX);
        lineStack.Push(festerlastY);
        lineStack.Push(lastX);
        lineStack.Push(lastY);
        return false;
    }

    //=========================================

    void FixedUpdate()
    {
    }

    private void ReinitPowerAmtType()
    {
        powerAmtType1 = 0;
        powerAmtType2 = 0;
        powerAmtType3 = 0;
        powerAmtType4 = 0;
        powerAmtType5 = 0;
    }

    /// <summary>
    /// Maps power types 1 to 5 onto their counters, which ReinitPowerAmtType resets. Any other type
    /// reads as 0.
    /// </summary>
    private int GetPowerAmtType(int pType)
    {
        switch(pType)
        {
            case 1:
                return powerAmtType1;
            case 2:
                return powerAmtType2;
            case 3:
                return powerAmtType3;
            case 4:
                return powerAmtType4;
            case 5:
                return powerAmtType5;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Sums OutputNum over the rows from _currentWindowStartRow to the end of the grid, in two
    /// passes. The first pass counts selected cubes of the selected type. The second counts
    /// unselected cubes of that type that sit under a shadow block with alpha above 0.7.
    /// </summary>
    private int GetFruitNumDraggedSelected()
    {
        int retInt = 0;

        GameCube script;

        foreach (GameObject obj in allCubes)
        {
            script = (obj.GetComponent(typeof(GameCube))) as GameCube;
            if (script.GetCOX() < _currentWindowStartRow || script.GetCOX() >= row)
                continue;
            if (script.Selected && script.GetCubeType() == _selectedJewelType)
            {
                retInt += script.OutputNum;
            }
        }

        for (int cStX = _currentWindowStartRow; cStX < row; cStX++)
        {
            for (int i = 0; i < colum; i++)
            {
                if (_backgroundShadowBlock[cStX, i] != null && _backgroundShadowBlock[cStX, i].alpha > 0.7f)
                {
                    if (_cubeData[cStX, i] == null)
                    {
                        continue;
                    }
                    script = (_cubeData[cStX, i].GetComponent(typeof(GameCube))) as GameCube;
                    // The check for not selected keeps a cube that is both selected and shadowed
                    // from being counted twice.
                    if ((!script.Selected) && (script.GetCubeType() == _selectedJewelType))
                    {
                        retInt += script.OutputNum;
                    }
                }
            }
        }

        return retInt;
    }

    /// <summary>
    /// Only applies in colour-sequence mode. The sequence index moves forward once the dragged
    /// total reaches the current target. Example: with a target of 5, a total of 5 advances the
    /// index, while a total of 4 returns early.
    /// </summary>
    private void UpdateFruitNumDragged(int count)
    {
        if (StageManager.GetInstance().StageMode != StageManager.STAGE_MODE_COLOR_SQE)
        {
            return;
        }
        if (StageManager.GetInstance().GetColorSeq(StageManager.GetInstance().ColorSeqCount) > GetFruitNumDraggedSelected())
        {
            return;
        }
        StageManager.GetInstance().ColorSeqCount++;
    }

    private void ShowFruitNumDragged(float x11, float y11)
    {
        if (StageManager.GetInstance().StageMode != StageManager.STAGE_MODE_COLOR_SQE)
        {
            return;
        }

        Vector3 leftRightBoarderPos;
        leftRightBoarderPos = GetCubePosition(_lastDragX, _lastDragY);
        // A total of zero or less hides the label instead of showing "0/n".
        int tmpTotalNum = GetFruitNumDraggedSelected();
        if (tmpTotalNum <= 0)
        {
            HideFruitNumDragged();
            return;
        }
        _fruitsNumDraggedLabel.alpha = 1.0f;
        _fruitNumDraggedBgSprite.alpha = 1.0f;
        // The label reads as total over target, for example "3/5" when three are dragged and the
        // current sequence value is 5.
        _fruitsNumDraggedLabel.text = tmpTotalNum.ToString() + "/" + StageManager.GetInstance().GetColorSeq(StageManager.GetInstance().ColorSeqCount);
        // At the last row the label goes half a tile below the drag end's cube. Elsewhere it goes
        // half a tile above. Both sprites share the label's z value.
        if (_lastDragX == (row - 1))
        {
            _fruitsNumDraggedLabel.transform.localPosition = new Vector3(leftRightBoarderPos.x, leftRightBoarderPos.y - tileHeight / 2, _fruitsNumDraggedLabel.transform.localPosition.z);
            _fruitNumDraggedBgSprite.transform.localPosition = new Vector3(leftRightBoarderPos.x, leftRightBoarderPos.y - tileHeight / 2, _fruitsNumDraggedLabel.transform.localPosition.z);
        }
        else
        {
            _fruitsNumDraggedLabel.transform.localPosition = new Vector3(leftRightBoarderPos.x, leftRightBoarderPos.y + tileHeight / 2, _fruitsNumDraggedLabel.transform.localPosition.z);
            _fruitNumDraggedBgSprite.transform.localPosition = new Vector3(leftRightBoarderPos.x, leftRightBoarderPos.y  + tileHeight / 2, _fruitsNumDraggedLabel.transform.localPosition.z);
        }
    }

    private void HideFruitNumDragged()
    {
        _fruitsNumDraggedLabel.alpha = 0.0f;
        _fruitNumDraggedBgSprite.alpha = 0.0f;
    }

    private void OnGUI()
    {
        // OnGUI can run several times a frame. The flag ties the action to one full press and
        // release, so each release acts only once.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            escPressed = true;
        }

        if (Input.GetKeyUp(KeyCode.Escape) && escPressed) {
            escPressed = false;
            // An open message window takes priority. Escape closes it and does nothing else.
            if (MessageWindow.GetInstance().IsMessageWindowOn())
            {
                if (SettingManager.GetInstance().IsSEEnable())
                {
                    MusicManager.GetInstance().PlayButtonClickSound();
                }
                MessageWindow.GetInstance().Hide();
                return;
            }
            // The view numbers are the codes UIManager reports. View 2 opens the pause window,
            // views 3, 4, 5, 7 and 8 return to view 1, and view 1 closes the stage view or else
            // asks to quit. Any other view ignores the key.
            switch (UIManager.GetInstance().CurrentView())
            {
                case 2:
                    // As the pause button, the key is ignored while the stage's end is pending.
                    if (GamePendingEnd()) break;
                    if (SettingManager.GetInstance().IsSEEnable())
                    {
                        MusicManager.GetInstance().PlayButtonClickSound();
                    }
                    MessageWindow.GetInstance().ShowPauseWindow();
                    break;
                case 3:
                case 4:
                case 5:
                case 7:
                case 8:
                    if (SettingManager.GetInstance().IsSEEnable())
                    {
                        MusicManager.GetInstance().PlayButtonClickSound();
                    }
                    UIManager.GetInstance().ShowView(1);
                    break;
                case 1:
                    if (SettingManager.GetInstance().IsSEEnable())
                    {
                        MusicManager.GetInstance().PlayButtonClickSound();
                    }
                    if (MainView.GetInstance().IsStageViewShow())
                    {
                        MainView.GetInstance().HideStageView();
                        FacebookLeaderboardPannel.GetInstance().HideWindow();
                    }
                    else
                    {
                        // The trailing 8 is the window's type code, handed to ShowMessage
                        // unchanged.
                        MessageWindow.GetInstance().ShowMessage("Quit game?", "Are your sure to quit game?", 8);
                    }
                    break;
            }            
        }
    }
    
    /// <summary>
    /// Returns -1 when the target cell is off the grid, has a different _data value from the
    /// reference cell, has no cube, or is already selected. Otherwise it returns a direction code
    /// from 1 to 8 for the eight neighbours. lx and ly must already be inside the grid, because
    /// _data is read there without a check.
    /// </summary>
    private int IsValidConnect(int xCo, int yCo, int lx, int ly)
    {
        if (xCo < 0 || xCo >= row)
        {
            return -1;
        }
        if (yCo < 0 || yCo >= colum)
        {
            return -1;
        }
        if (_data[xCo, yCo] != _data[lx, ly])
        {
            return -1;
        }
        if (_cubeData[xCo, yCo] == null)
        {
            return -1;
        }
        GameCube script = (_cubeData[xCo, yCo].GetComponent(typeof(GameCube))) as GameCube;
        if (script.Selected)
        {
            return -1;
        }
        // Codes 1 to 4 are the straight neighbours and 5 to 8 the diagonals. Example: with lx=3
        // and ly=4, the cell (4,3) matches xCo == lx + 1 and yCo == ly - 1, giving 5. The same
        // cell or a cell further away falls through to -1.
        if (xCo == lx && yCo == ly - 1)
        {
            return 1;
        }
        else if (xCo == lx && yCo == ly + 1)
        {
            return 2;
        }
        else if (yCo == ly && xCo == lx + 1)
        {
            return 3;
        }
        else if (yCo == ly && xCo == lx - 1)
        {
            return 4;
        }
        else if (xCo == lx + 1 && yCo == ly - 1)
        {
            return 5;
        }
        else if (xCo == lx - 1 && yCo == ly - 1)
        {
            return 6;
        }
        else if (xCo == lx + 1 && yCo == ly + 1)
        {
            return 7;
        }
        else if (xCo == lx - 1 && yCo == ly + 1)
        {
            return 8;
        }
        return -1;
    }

    /// <summary>
    /// A hit first uses a box around the cube's world position, shrunk to 4/5 of half a tile on
    /// each side and scaled by this object's transform. Example: with tileWidth 80 and scale 0.01,
    /// half a tile is 0.4 and the box reaches 0.32 either side. Otherwise the bounds go to
    /// IsInterect with the direction code.
    /// </summary>
    private bool IsHitCube(float xp, float yp, int xT, int yT, int direction)
    {
        if (xT < 0 || xT >= row)
            return false;
        if (yT < 0 || yT >= colum)
            return false;
        if (_cubeData[xT, yT] == null)
            return false;
        GameObject tmpCube = _cubeData[xT, yT];
        float tileWidthHalf = tileWidth * base.transform.localScale.x / 2;
        float tileHeightHalf = tileHeight * base.transform.localScale.y / 2;
        float xLeft = tmpCube.transform.position.x - tileWidthHalf * 4 / 5;
        float xRight = tmpCube.transform.position.x + tileWidthHalf * 4 / 5;
        float yTop = tmpCube.transform.position.y - tileHeightHalf * 4 / 5;
        float yDown = tmpCube.transform.position.y + tileHeightHalf * 4 / 5;
        if (xp >= xLeft && xp <= xRight && yp >= yTop && yp <= yDown)
            return true;
        if (IsInterect(new Rect(xLeft, yTop, xRight, yDown), direction)) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Tests the eight neighbours of the current drag end in a fixed order: row x-1 first, then row
    /// x, then row x+1. The first neighbour hit wins. The out values are -1,-1 when none is hit.
    /// </summary>
    private bool GetCubeByScreenPos(float xp, float yp, out int xCo, out int yCo) {
        xCo = 0;
        yCo = 0;
        if (IsHitCube(xp, yp, _lastDragX - 1, _lastDragY - 1, 6)) {
            xCo = _lastDragX - 1;
            yCo = _lastDragY - 1;
            return true;
        }
        if (IsHitCube(xp, yp, _lastDragX - 1, _lastDragY, 2)) {
            xCo = _lastDragX - 1;
            yCo = _lastDragY;
            return true;
        }
        if (IsHitCube(xp, yp, _lastDragX - 1, _lastDragY + 1, 8)) {
            xCo = _lastDragX - 1;
            yCo = _lastDragY + 1;
            return true;
        }
        if (IsHitCube(xp, yp, _lastDragX, _lastDragY - 1, 3)) {
            xCo = _lastDragX;
            yCo = _lastDragY - 1;
            return true;
        }
        if (IsHitCube(xp, yp, _lastDragX, _lastDragY + 1, 4)) {
            xCo = _lastDragX;
            yCo = _lastDragY + 1;
            return true;
        }
        if (IsHitCube(xp, yp, _lastDragX + 1, _lastDragY - 1, 5)) {
            xCo = _lastDragX + 1;
            yCo = _lastDragY - 1;
            return true;
        }
        if (IsHitCube(xp, yp, _lastDragX + 1, _lastDragY, 1)) {
            xCo = _lastDragX + 1;
            yCo = _lastDragY;
            return true;
        }
        if (IsHitCube(xp, yp, _lastDragX + 1, _lastDragY + 1, 7)) {
            xCo = _lastDragX + 1;
            yCo = _lastDragY + 1;
            return true;
        }
        xCo = -1;
        yCo = -1;
        return false;
    }

    /// <summary>
    /// Always returns false. It only records the pressed cell, and only while no swap is running
    /// and that cell is not being destroyed.
    /// </summary>
    public bool NotifyClickCube(int xCo, int yCo, GameObject cube)
    {
        if (_switching) {
            return false;
        }
        if (ISDestroying(xCo, yCo)) {
            return false;
        }
		_pressedCubeX = xCo;
		_pressedCubeY = yCo;
        return false;
    }

    /// <summary>
    /// Moves the pair recorded by Switch back to where they were, with _switchingPass set true to
    /// mark the return trip. Each cube is sent to the other's recorded cell.
    /// </summary>
    private void ReSwitch() {
        _switching = true;
        _switchingPass = true;
        _switchingCount = 0;
        if (_cubeData[_switchingCube1X, _switchingCube1Y] == null)
        {
            return;
        }
        if (_cubeData[_switchingCube2X, _switchingCube2Y] == null)
        {
            return;
        }
        GameCube script = (_cubeData[_switchingCube1X, _switchingCube1Y].GetComponent(typeof(GameCube))) as GameCube;
        script.SetGameCoordinate(_switchingCube2X, _switchingCube2Y);
        script.StartMoveSwitch();
        _data[_switchingCube1X, _switchingCube1Y] = -2;
        script = (_cubeData[_switchingCube2X, _switchingCube2Y].GetComponent(typeof(GameCube))) as GameCube;
        script.SetGameCoordinate(_switchingCube1X, _switchingCube1Y);
        script.StartMoveSwitch();
        _data[_switchingCube2X, _switchingCube2Y] = -2;
    }

    /// <summary>
    /// Each cube is given the other's grid coordinate and starts its move animation. Both cells in
    /// _data are set to -2 while the cubes move. The pair is stored in the _switchingCube fields so
    /// ReSwitch can undo it, and _switchingPass false marks this as the first trip.
    /// </summary>
    private void Switch(int xCo, int yCo) {
        if (_cubeData[_pressedCubeX, _pressedCubeY] == null || _cubeData[xCo, yCo] == null) {
            Debug.Log("Switch   one null");
            return;
        }
        _switching = true;
        _switchingPass = false;
        _switchingCube1X = _pressedCubeX;
        _switchingCube1Y = _pressedCubeY;
        _switchingCube2X = xCo;
        _switchingCube2Y = yCo;
        _switchingCount = 0;
        GameCube script = (_cubeData[_pressedCubeX, _pressedCubeY].GetComponent(typeof(GameCube))) as GameCube;
        script.SetGameCoordinate(xCo, yCo);
        script.StartMoveSwitch();
        _data[_pressedCubeX, _pressedCubeY] = -2;
        script = (_cubeData[xCo, yCo].GetComponent(typeof(GameCube))) as GameCube;
        script.SetGameCoordinate(_pressedCubeX, _pressedCubeY);
        script.StartMoveSwitch();
        _data[xCo, yCo] = -2;
    }

    /// <summary>
    /// Same as DestroyCube, except the cube also gets lastEggScript before it is destroyed.
    /// </summary>
    private void DestroyCubeEx(int xCo, int yCo, GameCube lastEggScript, int delayFrames = 0)
    {
        if (xCo < 0 || xCo >= row)
        {
            return;
        }
        if (yCo < 0 || yCo >= colum)
        {
            return;
        }
        // Only the 8 rows starting at _currentWindowStartRow can be cleared. Example: with a start
        // of 10, rows 10 to 17 are affected and other rows are ignored.
        if (xCo < _currentWindowStartRow || xCo >= _currentWindowStartRow + 8)
        {
            return;
        }

        // An empty cell can still change the board. If its background block is blank, it is turned
        // to gold.
        if (_cubeData[xCo, yCo] == null)
        {
            if (StageManager.GetInstance().BackgroundBlockBlank(xCo, yCo))
            {
                StageManager.GetInstance().SetBackgroundGold(xCo, yCo);
            }
            return;
        }
        GameCube script = (_cubeData[xCo, yCo].GetComponent(typeof(GameCube))) as GameCube ;
        // Power cubes keep their own FruitScore. Other cubes get a score built from scoreFactor
        // and two class constants.
        if (!script.IsPowerCube())
        {
            script.FruitScore = VIEW_WINDOW_MOVE_INIT_SPEED + GAME_BACKGROUND_SPLASH_GAP * scoreFactor;                    
        }           
        script.LastEggScript = lastEggScript;
        script.DestroyMe(delayFrames);
    }

    private void DestroyCube(int xCo, int yCo, int delayFrames = 0)
    {
        if (xCo < 0 || xCo >= row)
        {
            return;
        }
        if (yCo < 0 || yCo >= colum)
        {
            return;
        }
        if (xCo < _currentWindowStartRow || xCo >= _currentWindowStartRow + 8)
        {
            return;
        }

        if (_cubeData[xCo, yCo] == null)
        {
            if (StageManager.GetInstance().BackgroundBlockBlank(xCo, yCo))
            {
                StageManager.GetInstance().SetBackgroundGold(xCo, yCo);
            }
            return;
        }        

        GameCube script = (_cubeData[xCo, yCo].GetComponent(typeof(GameCube))) as GameCube ;

        if (!script.IsPowerCube())
        {
            script.FruitScore = VIEW_WINDOW_MOVE_INIT_SPEED + GAME_BACKGROUND_SPLASH_GAP * scoreFactor;        
        }
        script.DestroyMe(delayFrames);
    }

    /// <summary>
    /// Reads the cached per-cell script and type arrays instead of calling GetComponent. A cell
    /// matches only when it has a cached script, a positive cached type, is not moving, and is not
    /// a super bomb. Unlike IsCubeOfType, it still counts an egg cube that is being destroyed.
    /// </summary>
    private bool IsCubeOfTypeExDestroying(int xCo, int yCo, int type)
    {
        if (xCo < 0 || xCo >= row)
        {
            return false;
        }
        if (yCo < 0 || yCo >= colum)
        {
            return false;
        }

        if (cubesScriptReflection[xCo, yCo] == null)
        {
            return false;
        }
        if (cubesTypeReflection[xCo, yCo] <= 0)
        {
            return false;
        }
        if (cubesScriptReflection[xCo, yCo].IsMoving())
        {
            return false;
        }
        if (cubesScriptReflection[xCo, yCo].IsPowerSuperBomb())
        {
            return false;
        }
        return _data[xCo, yCo] == type;
    }

    private bool IsCubeOfType(int xCo, int yCo, int type) {
        if (xCo < 0 || xCo >= row) {
            return false;
        }
        if (yCo < 0 || yCo >= colum) {
            return false;
        }

        if (cubesScriptReflection[xCo, yCo] == null) {
            return false;
        }
        if (cubesTypeReflection[xCo, yCo] <= 0) {
            return false;
        }
        if (cubesScriptReflection[xCo, yCo].IsMoving()) {
            return false;
        }
        if (cubesScriptReflection[xCo, yCo].IsPowerSuperBomb()) {
            return false;
        }
        // Egg cubes already being destroyed are left out of matches.
        if (cubesScriptReflection[xCo, yCo].IsEggCube() && cubesScriptReflection[xCo, yCo].IsDestroying()) {
            return false;
        }

        return _data[xCo, yCo] == type;
    }

    private bool IsTrappedCube(int xCo, int yCo) {
        if (xCo < 0 || xCo >= row) {
            return false;
        }
        if (yCo < 0 || yCo >= colum) {
            return false;
        }
        if (_cubeData[xCo, yCo] == null)
        {
            return false;
        }
        GameCube script = (_cubeData[xCo, yCo].GetComponent(typeof(GameCube))) as GameCube;
        if (script.Trapped) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Hides both background panels only when _background1Panel exists. It then destroys every
    /// child of _backgroundPanel except the three named ones, and after that clears the tile panel.
    /// </summary>
    void DestroyGameBackground()
    {
        if (_background1Panel != null)
        {
            //close there background and tileBackground
            _background1Panel.gameObject.active = false;
            _backgroundTilePanel.gameObject.active = false;            
        }

        int childCount = _backgroundPanel.transform.childCount;
        // Unity's Destroy takes effect at the end of the frame, so childCount and the GetChild
        // indices stay valid for the whole loop.
        for (int i = 0; i < childCount; ++i)
        {
            if (_backgroundPanel.transform.GetChild(i).name.Equals("NOTHint"))
                continue;
            if (_backgroundPanel.transform.GetChild(i).name.Equals("NOTLabel"))
                continue;
            if (_backgroundPanel.transform.GetChild(i).name.Equals("NOTLabelBg"))
                continue;
            GameObject.Destroy(_backgroundPanel.transform.GetChild(i).gameObject);
        }
        DestroyGameTileBackground();
    }

    /// <summary>
    /// Returns "F" for a cell with no cube object, otherwise the cube's type as text.
    /// </summary>
    private string GetCubeTypeStringEx(int xCo, int yCo)
    {
        if (_cubeData[xCo, yCo] == null)
        {
            return "F";
        }
        GameCube script = (_cubeData[xCo, yCo].GetComponent(typeof(GameCube))) as GameCube;
        return script.GetCubeType().ToString();
    }

    /// <summary>
    /// Joins three views of the cell with colons: the _data value, the cube's own type, and the
    /// cached type. Example: a _data value of 3, no cube and a cached type of 0 give "3:F:0".
    /// </summary>
    public string GetCubeType(int x, int y)
    {
        return _data[x, y].ToString() + ":" + GetCubeTypeStringEx(x, y) + ":" + cubesTypeReflection[x, y];
    }

    public bool HasCubeObject(int x, int y)
    {
        return _cubeData[x, y] != null;
    }

    /// <summary>
    /// For each cell, the first matching mud check wins, tested in the order Mud, Mud1, Mud2, Mud3.
    /// A cell therefore gets at most one mud level.
    /// </summary>
    private void GamePostInit()
    {
        for (int i = 0; i < row; i++)
        {
            for (int j = 0; j < colum; j++)
            {
                if (StageManager.GetInstance().BackgroundBlankNoFruitMud(i, j))
                {
                    StageManager.GetInstance().SetBackgroundMud(i, j);
                }
                else if (StageManager.GetInstance().BackgroundBlankNoFruitMud1(i, j))
                {
                    StageManager.GetInstance().SetBackgroundMud1(i, j);
                }
                else if (StageManager.GetInstance().BackgroundBlankNoFruitMud2(i, j))
                {
                    StageManager.GetInstance().SetBackgroundMud2(i, j);
                }
                else if (StageManager.GetInstance().BackgroundBlankNoFruitMud3(i, j))
                {
                    StageManager.GetInstance().SetBackgroundMud3(i, j);
                }
            }
        }
    }

    /// <summary>
    /// Returns true when, along any of the four directions, every cell between this one and the
    /// grid edge is a wall. allWall becomes true as soon as a non-wall cell is found. Example: at
    /// xCo 0 the first loop never runs, so allWall stays false and the result is true.
    /// </summary>
    private bool IsWallOnBorder(int xCo, int yCo)
    {
        if (xCo < 0 || xCo >= row)
        {
            return false;
        }
        if (yCo < 0 || yCo >= colum)
        {
            return false;
        }
        bool allWall = false;
        for (int i = 0; i < xCo; i++)
        {
            if (!StageManager.GetInstance().BackgroundWallSingle(i, yCo))
            {
                allWall = true;
            }
        }
        if (!allWall)
        {
            return true;
        }

        allWall = false;
        for (int i = xCo + 1; i < row; i++)
        {
            if (!StageManager.GetInstance().BackgroundWallSingle(i, yCo))
            {
                allWall = true;
            }
        }
        if (!allWall)
        {
            return true;
        }

        allWall = false;
        for (int j = 0; j < yCo; j++)
        {
            if (!StageManager.GetInstance().BackgroundWallSingle(xCo, j))
            {
                allWall = true;
            }
        }
        if (!allWall)
        {
            return true;
        }

        allWall = false;
        for (int j = yCo + 1; j < colum; j++)
        {
            if (!StageManager.GetInstance().BackgroundWallSingle(xCo, j))
            {
                allWall = true;
            }
        }
        if (!allWall)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// A cell is unusable when it is off the grid, a single wall, or a sun cell.
    /// </summary>
    private bool NotValidCube(int xCo, int yCo)
    {
        if (xCo < 0 || xCo >= row)
        {
            return true;
        }
        if (yCo < 0 || yCo >= colum)
        {
            return true;
        }        

        if (StageManager.GetInstance().BackgroundWallSingle(xCo, yCo)
            || StageManager.GetInstance().BackgroundSun(xCo, yCo))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Destroys every tile child except the one named "backgroundNot".
    /// </summary>
    void DestroyGameTileBackground()
    {
        int childCount = _backgroundTilePanel.transform.childCount;
        for (int i = 0; i < childCount; ++i)
        {
            if (_backgroundTilePanel.transform.GetChild(i).name.Equals("backgroundNot"))
                continue;
            GameObject.Destroy(_backgroundTilePanel.transform.GetChild(i).gameObject);
        }
    }

    public void ShowGameBackgroundParticle()
    {
        // An existing "zbParticle" child means the particles are already shown, so repeated calls
        // add no duplicates.
        if (_gameParticleObjs.transform.FindChild("zbParticle") != null)
        {
            return;
        }

        int childCount = _backgroundTilePanel.transform.childCount;
        GameObject aPartObj, tmpTile;
        for (int i = 0; i < childCount; ++i)
        {
            tmpTile = _backgroundTilePanel.transform.GetChild(i).gameObject;
            if (!tmpTile.name.Equals("GameBoarder"))
                continue;
            // Adds one particle per "GameBoarder" tile, at the tile's position moved 30 along z.
            aPartObj = (GameObject)Instantiate(gameBackgroundParticlePrefab);
            aPartObj.transform.parent = _gameParticleObjs.transform;
            aPartObj.transform.localScale = new Vector3(1f, 1f, 1f);
            aPartObj.transform.localPosition = new Vector3(tmpTile.transform.localPosition.x,
                tmpTile.transform.localPosition.y, tmpTile.transform.localPosition.z + 30);
            aPartObj.name = "zbParticle";
        }
    }

    /// <summary>
    /// Removing every particle child also removes the "zbParticle" guard that
    /// ShowGameBackgroundParticle checks. Because Destroy is deferred, a show call in the same
    /// frame would still find it.
    /// </summary>
    public void HideGameBackgroundParticle()
    {
        GameObject obj;
        int childCount = _gameParticleObjs.transform.childCount;
        for (int i = 0; i < childCount; ++i)
        {
            obj = _gameParticleObjs.transform.GetChild(i).gameObject;
            GameObject.Destroy(obj);
        }

        MessageWindow.GetInstance().CloseTouchToUseWindow();
    }
}
