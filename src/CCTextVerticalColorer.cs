/*
 * Text modifier that shades each drawn glyph from bottomColor at the text's lowest y to topColor
 * at its highest, then writes the colours back to the mesh.
 */
using UnityEngine;

public sealed class CCTextVerticalColorer : CCTextModifier
{
	public Color topColor = Color.white;
	public Color bottomColor = Color.red;

	public override void Modify( CCText text )
	{
		var min = text.minBounds.y;
		var size = 1f / ( text.maxBounds.y - min );
		var verts = text.vertices;
		var colors = text.colors;

		var i = 0;
		var dest = 0;
		var count = text.Length;
		while( i < count ) {
			var c = text[ i ];
			++i;
			// Characters at or below space are skipped without advancing dest.
			if ( c <= ' ' )
				continue;
			
			// Each glyph takes four vertices: 0 and 1 get the colour for vertex 0's height, 2 and
			// 3 for vertex 2's; e.g. min 0, max 2, y 1 gives the halfway colour.
			var c1 = Color.Lerp( bottomColor, topColor, ( verts[ dest ].y - min ) * size );
			var c2 = Color.Lerp( bottomColor, topColor, ( verts[ dest + 2 ].y - min ) * size );
			colors[ dest ] = c1;
			colors[ dest + 1 ] = c1;
			colors[ dest + 2 ] = c2;
			colors[ dest + 3 ] = c2;
			
			dest += 4;
		}
		text.mesh.colors = colors;
	}
}
