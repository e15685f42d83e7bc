/*
 * Names the level editor map layer kinds; NumTypes equals their count, three.
 */
using System;

namespace DadQuest.src.leveleditor
{
    public enum LEMapLayerType { Tileset, Object, Decoration, NumTypes};
}
