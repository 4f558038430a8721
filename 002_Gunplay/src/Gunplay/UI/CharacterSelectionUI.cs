/*
 * Runs the character select screen: a horizontal strip of character images, a row of selection
 * cells with an arrow pointer, and a description panel. DoInitialization spawns one image and one
 * cell per CharacterSpriteCompositions entry, shows the first description, and hides the fight
 * button until EnableFightButton. Each selection change, by click or by MoveToNext/MoveToPrevious,
 * tweens the arrow to the cell and slides the strip so the chosen image fills the canvas. It also
 * swaps the description with a slide-out and slide-back animation, then raises
 * SelectionChangedCallback.
 */
using System;
using EvtaRio.Library;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


namespace Gunplay.UI
{

    public class CharacterSelectionUI : BaseUI
    {
       
        //角色選擇畫面
        public const string PREFAB_NAME = "CharacterSelectionUI";


        [Header("人數回報 Text"), SerializeField]
        public Text PlayerAmount;
        [Header("Region回報 Text"), SerializeField]
        public Text ServerRegion;
        [Header("進入房間失敗警語 Gobj"), SerializeField]
        public GameObject JoinRoomFailMessage;


        [Header("指示箭頭")] [SerializeField]
        private RectTransform Arrow;
        [Header("角色圖片與 Button Rect")] [SerializeField]
        private RectTransform CharacterImageRect;
        [Header("角色描述 Rect")] [SerializeField]
        private RectTransform CharacterDescriptionRect;
        [Header("角色圖片生成器")] [SerializeField]
        private GridCellSpawner CharacterImageSpawner;
        [Header("角色圖片選擇格子生成器")] [SerializeField]
        private GridCellSpawner CharacterSelectionCellSpawner;
        [Header("角色描述圖片")] [SerializeField]
        private Image CharacterDescription;
        [Header("角色圖片設定")] [SerializeField]
        private CharacterSpriteComposition[] CharacterSpriteCompositions;
        [Header("開始按鈕")] [SerializeField]
        private GameObject FightButton;


        public Action SelectionChangedCallback;

        public ClickListener FightListener;

        /// <summary>
        /// Zero-based index of the selected cell, which is also the index into
        /// CharacterSpriteCompositions; it stays 0 until a cell is selected.
        /// </summary>
        public int SelectionIndex { get; private set; }

        private GameObject[] CharacterSelectionCells;
        private Sequence animationSequence;
        private float originalCharacterDescriptionPositionY;

        private const float ARROW_ANIMATION_TIME = 0.5f;
        private const float CHARACTER_IMAGE_ANIMATION_TIME = 0.5f;
        private const float CHARACTER_DESCRIPTION_ANIMATION_TIME = 0.5f;


        protected override void Awake()
        {
            base.Awake();
            // Recorded once so that every description animation returns the panel to its authored
            // resting height.
            originalCharacterDescriptionPositionY = CharacterDescriptionRect.anchoredPosition.y;
        }


        public void DoInitialization()
        {
            // The number of sprite compositions decides how many images and cells are spawned,
            // which keeps the arrays index-aligned.
            int characterCount = CharacterSpriteCompositions.Length;
            InitializeCharacterImage(characterCount);
            InitializeCharacterSelection(characterCount);
            InitializeCharacterDescription();
            FightButton.SetActive(false);
        }


        private void InitializeCharacterImage(int pCharacterCount)
        {
            var newAnchorMax = CharacterImageRect.anchorMax;
            // The strip's right anchor is set to the character count, e.g. 3 characters give
            // anchorMax.x 3, so with a left anchor of 0 the strip spans three widths of its
            // parent, one per image.
            newAnchorMax.x = pCharacterCount;
            CharacterImageRect.anchorMax = newAnchorMax;

            var gameObjects = CharacterImageSpawner.Spawn(pCharacterCount);
            for (int i = 0; i < gameObjects.Length; ++i)
            {
                GameObject gameObject = gameObjects[i];
                CharacterIcon characterIcon = gameObject.GetComponentInChildren<CharacterIcon>();
                // Spawn order sets each icon's index, so image i sits at strip offset i, matching
                // DoCharacterImageAnimation.
                characterIcon.SetIndex(i);
            }
        }


        private void InitializeCharacterSelection(int pCharacterCount)
        {
            CharacterSelectionCells = CharacterSelectionCellSpawner.Spawn(pCharacterCount);
            for (int i = 0; i < CellCount(); ++i)
            {
                GameObject gameObject = CharacterSelectionCells[i];
                Image image = gameObject.GetComponent<Image>();
                CharacterSpriteComposition composition = CharacterSpriteCompositions[i];
                Sprite sprite = composition.SelectionCellSprite;
                image.sprite = sprite;
            }
        }


        private int CellCount()
        {
            return CharacterSelectionCells.Length;
        }


        private void InitializeCharacterDescription()
        {
            ChangeCharacterDescription(0);
        }


        private void ChangeCharacterDescription(int pIndex)
        {
            CharacterSpriteComposition composition = CharacterSpriteCompositions[pIndex];
            var sprite = composition.DescriptionSprite;
            CharacterDescription.sprite = sprite;
        }

        //使FightButton可以被點擊讓成功選完角色的UI可以送出
        public void EnableFightButton()
        {
            FightButton.SetActive(true);
        }

        public void MoveToNext()
        {
            SelectionCellChange(SelectionIndex + 1);
        }


        public void MoveToPrevious()
        {
            SelectionCellChange(SelectionIndex - 1);
        }


        private void SelectionCellChange(int pSelectionIndex)
        {
            // Clamping makes a move past either end reselect the edge cell; e.g. MoveToPrevious at
            // 0 reselects 0 and still replays the animations and callback.
            pSelectionIndex = Mathf.Clamp(pSelectionIndex, 0, CellCount() - 1);
            SelectionCellClicked(CharacterSelectionCells[pSelectionIndex]);
        }


        public void SelectionCellClicked(GameObject pSelectionCellObject)
        {
            DoArrowAnimation(pSelectionCellObject);
            // The index is recovered from the cell's position in the spawned array, so clicks and
            // keyboard moves share one path.
            SelectionIndex = Array.IndexOf(CharacterSelectionCells, pSelectionCellObject);
            OnSelectionCellChanged(SelectionIndex);

            if (SelectionChangedCallback != null)
            {
                SelectionChangedCallback();
            }
        }


        private void DoArrowAnimation(GameObject pSelectionCellObject)
        {
            CharacterSelectionCell selectionCell = pSelectionCellObject.GetComponent<CharacterSelectionCell>();
            var newPosition = selectionCell.ArrowAnchor.position;
            Arrow.DOMove(newPosition, ARROW_ANIMATION_TIME);
        }


        private void OnSelectionCellChanged(int pSelectionIndex)
        {
            DoCharacterImageAnimation(pSelectionIndex);
            DoCharacterDescriptionAnimation(pSelectionIndex);
        }


        //切換角色跟圖片變動都在這裡
        private void DoCharacterImageAnimation(int pSelectionIndex)
        {
            var canvasSizeDelta = UIManager.MainCanvasTransform.sizeDelta;
            // Shifting left by one canvas width per index brings image i into view, e.g. width
            // 1920 and index 2 give x -3840.
            float newX = -(canvasSizeDelta.x * pSelectionIndex);
            CharacterImageRect.DOAnchorPosX(newX, CHARACTER_IMAGE_ANIMATION_TIME);
        }

        //圖片被滑到上一個後，再換當下圖片
        //然後剛剛滑上一個的圖則弄下一個
        private void DoCharacterDescriptionAnimation(int pSelectionIndex)
        {
            // Each half of the animation takes 0.25 seconds.
            const float HALF_TIME = CHARACTER_DESCRIPTION_ANIMATION_TIME / 2.0f;
            var canvasSizeDelta = CharacterDescriptionRect.sizeDelta;

            float sizeY = canvasSizeDelta.y;

            animationSequence = DOTween.Sequence();

            // The panel moves up by its own height, the sprite is swapped once it has slid out,
            // and the last step brings it back to the saved Y.
            animationSequence.Append(CharacterDescriptionRect.DOAnchorPosY(sizeY, HALF_TIME));


            //changing description sprite
            animationSequence.AppendCallback(() =>
            {
                ChangeCharacterDescription(pSelectionIndex);
            });

            animationSequence.Append(CharacterDescriptionRect.DOAnchorPosY(originalCharacterDescriptionPositionY, HALF_TIME));
        }


        public void OnSceneChanged(string pSceneID)
        {
            
        }
    }


    /// <summary>
    /// One inspector entry per character: the sprite for its selection cell and the sprite for its
    /// description panel.
    /// </summary>
    [Serializable]
    public class CharacterSpriteComposition
    {
        public Sprite SelectionCellSprite;
        public Sprite DescriptionSprite;
    }
}
