;; Hatch patterns shipped with the takeoff core: the user copy is made from this file.
*LINES, Parallel lines
0, 0,0, 0,3.175
*CROSS, Crossed lines
0, 0,0, 0,3.175
90, 0,0, 0,3.175
*DIAGONAL, Diagonal lines
45, 0,0, 0,3.175
*DASHED, Dashed lines
0, 0,0, 3.175,3.175, 3.175,-3.175
