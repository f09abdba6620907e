/*
 * Adds no members to Tile, so any use of it rests on its type alone.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class PlayerPosTile : Tile {
}
