/*
 * Builds a grid of ability nodes, one row per entry of ChildStats.AbilityTable, and lets the
 * player pick a node from one locked row. The nodes are separate scene objects that the tree adds
 * and removes with itself and re-centres under its own position every update, while the two arrow
 * sprites are its own components placed beside the locked row. RowLock chooses the row and reveals
 * the rows up to it, and SetSelectIndex moves the highlight and refreshes an attached
 * AbilityDiagram. ReceiveInput turns keys and mouse into selection changes and NodeConfirmed, and
 * Init marks unlocked abilities and animates the rows opening out from zero spacing.
 */
using Dad;
using Dad.components;
using Dad.input;
using Dad.tween;
using DadQuest.src.player.child;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using System.Collections.Generic;
using DadQuest.Data;

namespace DadQuest.src.hud
{
    /// <summary>
    /// Displays the tree of child abilities and lets the player select a node.
    /// </summary>
    public class ChildAbilityTree : DQGameObject
    {
        /// <summary>
        /// Handler for NodeConfirmed, which ReceiveInput raises with the selected node when confirm
        /// is pressed or the selected node is clicked.
        /// </summary>
        public delegate void NodeConfirmedHandler(ChildAbilityTreeNode _node);
        public event NodeConfirmedHandler NodeConfirmed;

        /// <summary>
        /// Pixel distance between node centres in a row; the row centring in PlaceNodes and Update
        /// and the arrow placement in RowLock all use it.
        /// </summary>
        private float m_columnSpacing = 64;
        /// <summary>
        /// Pixel distance between rows; Init animates it from 0 back to this value, so reads during
        /// the unfold see the current tweened spacing.
        /// </summary>
        private float m_rowSpacing = 64;
        /// <summary>
        /// Rows of nodes indexed [row][column], in the order of ChildStats.AbilityTable; rows may
        /// differ in length.
        /// </summary>
        private List<List<ChildAbilityTreeNode>> m_nodes;
        private int m_numRows;
        /// <summary>
        /// Column and row of the selected node; the input handlers change only the column, inside
        /// row m_rowIndex.
        /// </summary>
        private int m_columnIndex;
        private int m_rowIndex;

        /// <summary>
        /// Arrows either side of the locked row, placed as offsets from the tree by RowLock; the
        /// left one is the same texture flipped.
        /// </summary>
        private Sprite m_leftArrow;
        private Sprite m_rightArrow;
        public ChildAbilityDiagram AbilityDiagram;

        /// <summary>
        /// Creating the tree of child abilities to train
        /// </summary>
        public ChildAbilityTree()
            :base()
        {
            m_numRows = ChildStats.AbilityTable.Count;
            m_nodes = new List<List<ChildAbilityTreeNode>>();
            for( int i = 0; i < ChildStats.AbilityTable.Count; ++i )
            {
                m_nodes.Add( new List<ChildAbilityTreeNode>() );
                for( int ii = 0; ii < ChildStats.AbilityTable[i].Count; ++ii )
                {
                    // Each table entry holds ability IDs, which ChildStats.GetAbility resolves to
                    // the data the node shows.
                    ChildAbilityData _child = ChildStats.GetAbility( ChildStats.AbilityTable[i][ii] );
                    ChildAbilityTreeNode _node = new ChildAbilityTreeNode();
                    _node.Init( _child );
                    m_nodes[i].Add( _node );
                }
            }

            m_leftArrow = new Sprite(Assets.GetTexture2D(TextureEnum.UI_Arrow_Short), new Rectangle());
            m_leftArrow.CenterOrigin();
            m_leftArrow.Flippage = Microsoft.Xna.Framework.Graphics.SpriteEffects.FlipHorizontally;
            AddComponent( m_leftArrow );
            m_rightArrow = new Sprite(Assets.GetTexture2D(TextureEnum.UI_Arrow_Short), new Rectangle());
            m_rightArrow.CenterOrigin();
            AddComponent( m_rightArrow );

            // Locks the first row so a node is selected and the arrows placed even when Init is
            // never called, as in a scene that only adds the tree.
            RowLock( 0 );
        }

        /// <summary>
        /// Set only by the level constructor; left at 0 it clamps to row 0 in Init.
        /// </summary>
        private int m_abilityLevel;

        /// <summary>Raised when the tree has finished unfolding after Init.</summary>
        public event System.EventHandler TweenComplete;

        /// <summary>
        /// The tree a level-up chooses from: Init locks the choice to the row of the given ability
        /// level (level 1 is the first row).
        /// </summary>
        public ChildAbilityTree( int _abilityLevel )
            : this()
        {
            m_abilityLevel = _abilityLevel;
        }

        /// <summary>
        /// Marks the abilities the child has, locks the choice to the tree's ability level and
        /// unfolds the rows from the root. The tree takes no input until it has unfolded, when
        /// TweenComplete is raised.
        /// </summary>
        public void Init()
        {
            UpdateNodeStates( ChildStats.Child );
            // Level n maps to row n - 1, clamped to the table: level 3 locks row 2, level 0 or
            // below locks row 0, and a level past the last row locks the last row.
            RowLock( MathHelper.Clamp( m_abilityLevel - 1, 0, m_numRows - 1 ) );
            Active = false;

            // Keeps the full spacing, since m_rowSpacing itself is overwritten while the tween
            // runs.
            float rowSpacing = m_rowSpacing;
            TweenInstance<float> unfold = new TweenInstance<float>( 0f, rowSpacing, Tween.Instance.TweenTime * 2 );
            unfold.OnUpdate = delegate
            {
                m_rowSpacing = unfold.Value;
                // Re-places every node with the tweened spacing each step, so the rows slide down
                // out of the first row.
                PlaceNodes();
            };
            unfold.OnEnd += delegate
            {
                // Restores the exact spacing at the end rather than relying on the tween's final
                // value.
                m_rowSpacing = rowSpacing;
                TweenComplete?.Invoke( this, System.EventArgs.Empty );
            };
            // Zeroed only after RowLock has run, so the arrows were placed with the full spacing
            // and already sit where the locked row ends up, while every row of nodes starts
            // stacked on the first.
            m_rowSpacing = 0f;
            Tween.StartFloat( unfold );
        }

        /// <summary>Puts every node where Update would: rows centred under the tree's position.</summary>
        private void PlaceNodes()
        {
            for (int i = 0; i < m_nodes.Count; ++i )
            {
                // Shifts the row left by half its span to centre it on the tree: a 3-node row at
                // 64 spacing starts at -64, giving nodes at -64, 0 and 64.
                Vector2 offset = -Vector2.UnitX * ((m_nodes[i].Count - 1) * m_columnSpacing) / 2;
                for (int ii = 0; ii < m_nodes[i].Count; ++ii)
                {
                    m_nodes[i][ii].Position = Position + offset + new Vector2( ii * m_columnSpacing, i * m_rowSpacing );
                }
            }
        }

        /// <summary>Moves the nodes (not the tree itself) by the amount, e.g. after the tree moved.</summary>
        public void LocalOnly_Move( Vector2 _amount )
        {
            for (int i = 0; i < m_nodes.Count; ++i )
            {
                for (int ii = 0; ii < m_nodes[i].Count; ++ii)
                {
                    // Update recomputes every node position from the tree's position, so this
                    // shift lasts only until the tree's next Update.
                    m_nodes[i][ii].Position += _amount;
                }
            }
        }

        /// <summary>The first node of the row the choice is locked to.</summary>
        public ChildAbilityTreeNode GetRootNode()
        {
            // Column 0 of the locked row m_rowIndex, not of row 0.
            return m_nodes[m_rowIndex][0];
        }

        /// <summary>Selects the node if it is in the row the choice is locked to.</summary>
        public void SelectNode( ChildAbilityTreeNode _node )
        {
            // IndexOf gives -1 for a node of another row, and such calls change nothing.
            int column = m_nodes[m_rowIndex].IndexOf( _node );
            if (column >= 0)
            {
                SetSelectIndex( column );
            }
        }

        /// <summary>
        /// Sets each node unlocked exactly when its ability ID is in the child's AllAbilities, so a
        /// node whose ability the child no longer has is locked again on the next call.
        /// </summary>
        public void UpdateNodeStates(ChildStatInstance _child)
        {
            for (int r = 0; r < m_nodes.Count; ++r )
            {
                for (int i = 0; i < m_nodes[r].Count; ++i)
                {
                    ChildAbilityTreeNode _node = m_nodes[r][i];
                    if (_child.AllAbilities.Contains( _node.Ability.ID ))
                    {
                        _node.SetUnlocked( true );
                    }
                    else
                    {
                        _node.SetUnlocked( false );
                    }
                }
            }
        }

        public void RowLock( int _row, int _startColumn = 0 )
        {
            // Out-of-range rows are ignored, leaving selection and arrows as they were.
            if (_row >= 0 && _row < m_numRows)
            {
                // Clears the highlight in the previous row before the indices move, since
                // SetSelectIndex only clears a node within the new row.
                m_nodes[m_rowIndex][m_columnIndex].SetSelected( false );
                m_rowIndex = _row;
                m_columnIndex = _startColumn;
                // m_columnIndex already equals _startColumn, so SetSelectIndex deselects and
                // reselects the same node; it is called for the highlight, the diagram refresh and
                // the sound.
                SetSelectIndex( _startColumn );

                // posX is the centred x of the row's first node, matching the offset in PlaceNodes
                // and Update.
                float posX = -((m_nodes[_row].Count - 1) * m_columnSpacing) / 2;
                float posY = m_rowIndex * m_rowSpacing;

                // Each arrow sits half a column spacing beyond its end node, plus half the arrow
                // width and 4 pixels: for 3 nodes at 64 spacing the end nodes are at -64 and 64,
                // so arrows of width w are centred at -100 - w/2 and 100 + w/2.
                m_leftArrow.Offset = new Vector2( posX + (-m_columnSpacing / 2 - m_leftArrow.Width / 2 - 4), posY );
                m_rightArrow.Offset = new Vector2( posX + (m_nodes[m_rowIndex].Count * m_columnSpacing - m_columnSpacing / 2) + m_rightArrow.Width / 2 + 4, posY );
            
                for( int i = 0; i < m_nodes.Count; ++i )
                {
                    for( int ii = 0; ii < m_nodes[i].Count; ++ii )
                    {
                        // Rows up to and including the locked row are revealed and later rows
                        // hidden, so a lower level hides the abilities beyond it.
                        m_nodes[i][ii].SetRevealed( i <= _row );
                    }
                }
            }
        }

        public override void Added()
        {
            base.Added();

            for (int i = 0; i < m_nodes.Count; ++i )
            {
                for( int ii = 0; ii < m_nodes[i].Count; ++ii )
                {
                    ChildAbilityTreeNode _node = m_nodes[i][ii];
                    // Nodes are separate scene objects, so they copy the tree's render layer and
                    // render type to draw with it.
                    _node.RenderLayer = RenderLayer;
                    _node.RenderSetting.Type = RenderSetting.Type;
                    // These start positions leave out the row-centring offset; Update and
                    // PlaceNodes move each node to its centred place.
                    Scene.AddGameObject( _node, Position + new Vector2( ii * m_columnSpacing, i * m_rowSpacing ) );
                }
            }
        }

        public override void Removed()
        {
            base.Removed();

            for (int i = 0; i < m_nodes.Count; ++i )
            {
                for( int ii = 0; ii < m_nodes[i].Count; ++ii )
                {
                    ChildAbilityTreeNode _node = m_nodes[i][ii];
                    // Nodes live in the scene on their own, so they are removed along with the
                    // tree.
                    Scene.RemoveGameObject( _node );
                }
            }
        }

        public override void Update()
        {
            base.Update();

            // Repositions every node each update, so the nodes follow the tree when it moves; this
            // is the same layout as PlaceNodes.
            for (int i = 0; i < m_nodes.Count; ++i )
            {
                Vector2 offset = -Vector2.UnitX * ((m_nodes[i].Count - 1) * m_columnSpacing) / 2;
                for (int ii = 0; ii < m_nodes[i].Count; ++ii)
                {
                    m_nodes[i][ii].Position = Position + offset + new Vector2( ii * m_columnSpacing, i * m_rowSpacing );
                }
            }

            ReceiveInput();
        }

        private ChildAbilityTreeNode GetSelectedNode()
        {
            return m_nodes[m_rowIndex][m_columnIndex];
        }

        private void ReceiveInput()
        {
            if (GameInput.GetInput( GameInput.SpecialInput.RightPressed ))
            {
                // Right steps one column and wraps from the last column to the first.
                if( m_columnIndex < m_nodes[m_rowIndex].Count - 1 )
                {
                    SetSelectIndex( m_columnIndex + 1 );
                }
                else
                {
                    SetSelectIndex( 0 );
                }
            }

            if (GameInput.GetInput( GameInput.SpecialInput.LeftPressed ))
            {
                // Left steps back and wraps from the first column to the last.
                SetSelectIndex( m_columnIndex > 0 ? m_columnIndex - 1 : m_nodes[m_rowIndex].Count - 1 );
            }

            // Hover only changes the selection when the mouse has moved, so a still cursor over a
            // node does not undo keyboard navigation.
            if (Input.Mouse.PositionDelta != Vector2.Zero)
            {
                for( int i = 0; i < m_nodes[m_rowIndex].Count; ++i )
                {
                    ChildAbilityTreeNode _node = m_nodes[m_rowIndex][i];
                    if( m_columnIndex != i )
                    {
                        // Only nodes of the locked row, other than the one already selected, are
                        // tested against the cursor.
                        if ( _node.Bounds.Contains( Input.Mouse.GetWorldPosition(_node)))
                        {
                            SetSelectIndex( i );
                        }
                    }
                }
            }

            // Read after hover handling, so a click on a node hovered this frame confirms that
            // node.
            ChildAbilityTreeNode _selected = GetSelectedNode();
            if (GameInput.GetInput( GameInput.SpecialInput.ConfirmPressed ))
            {
                if (NodeConfirmed != null)
                {
                    NodeConfirmed( _selected);
                }
            }

            if( Input.Mouse.LeftClicked )
            {
                // A click confirms only when the cursor is over the selected node; clicks
                // elsewhere are ignored.
                if( _selected.Bounds.Contains( Input.Mouse.GetWorldPosition(_selected)))
                {
                    if (NodeConfirmed != null)
                    {
                        NodeConfirmed(GetSelectedNode());
                    }
                }
            }
        }

        private void SetSelectIndex( int _column )
        {
            // The previous column is kept to clear its highlight in the current row.
            int oldIndex = m_columnIndex;
            m_columnIndex = _column;

            ChildAbilityTreeNode _selected = GetSelectedNode();
            m_nodes[m_rowIndex][oldIndex].SetSelected( false );
            _selected.SetSelected( true );

            if (AbilityDiagram != null)
            {
                // Refreshes the attached diagram with the selected ability's name, picture and
                // description.
                AbilityDiagram.Init( _selected.Ability );
            }

            // Plays one of three child footstep sounds chosen at random.
            Audio.PlaySound( DadMath.Choose( SfxEnum.CHILD_Footstep1, SfxEnum.CHILD_Footstep2, SfxEnum.CHILD_Footstep3 ), 0.25f );
        }
    }
}
