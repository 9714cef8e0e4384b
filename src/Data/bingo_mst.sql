-- Master rows (ORMAccessMst), created in a new data folder.
-- mst_level: star = total stars that reach the level; item_type 1 coin, 2 diamond.
CREATE TABLE mst_level (level INTEGER PRIMARY KEY, star INTEGER NOT NULL, item_type INTEGER NOT NULL, item_num INTEGER NOT NULL);
INSERT INTO mst_level VALUES (2, 3, 1, 70);
INSERT INTO mst_level VALUES (3, 8, 1, 80);
INSERT INTO mst_level VALUES (4, 15, 1, 90);
INSERT INTO mst_level VALUES (5, 24, 2, 5);
INSERT INTO mst_level VALUES (6, 34, 1, 110);
INSERT INTO mst_level VALUES (7, 44, 1, 120);
INSERT INTO mst_level VALUES (8, 54, 1, 130);
INSERT INTO mst_level VALUES (9, 64, 1, 140);
INSERT INTO mst_level VALUES (10, 74, 2, 5);
INSERT INTO mst_level VALUES (11, 84, 1, 160);
INSERT INTO mst_level VALUES (12, 94, 1, 170);
INSERT INTO mst_level VALUES (13, 104, 1, 180);
INSERT INTO mst_level VALUES (14, 114, 1, 190);
INSERT INTO mst_level VALUES (15, 124, 2, 5);
INSERT INTO mst_level VALUES (16, 134, 1, 210);
INSERT INTO mst_level VALUES (17, 144, 1, 220);
INSERT INTO mst_level VALUES (18, 154, 1, 230);
INSERT INTO mst_level VALUES (19, 164, 1, 240);
INSERT INTO mst_level VALUES (20, 174, 2, 5);
INSERT INTO mst_level VALUES (21, 184, 1, 260);
INSERT INTO mst_level VALUES (22, 194, 1, 270);
INSERT INTO mst_level VALUES (23, 204, 1, 280);
INSERT INTO mst_level VALUES (24, 214, 1, 290);
INSERT INTO mst_level VALUES (25, 224, 2, 5);
INSERT INTO mst_level VALUES (26, 234, 1, 310);
INSERT INTO mst_level VALUES (27, 244, 1, 320);
INSERT INTO mst_level VALUES (28, 254, 1, 330);
INSERT INTO mst_level VALUES (29, 264, 1, 340);
INSERT INTO mst_level VALUES (30, 274, 2, 5);
INSERT INTO mst_level VALUES (31, 284, 1, 360);
INSERT INTO mst_level VALUES (32, 294, 1, 370);
INSERT INTO mst_level VALUES (33, 304, 1, 380);
INSERT INTO mst_level VALUES (34, 314, 1, 390);
INSERT INTO mst_level VALUES (35, 324, 2, 5);
INSERT INTO mst_level VALUES (36, 334, 1, 410);
INSERT INTO mst_level VALUES (37, 344, 1, 420);
INSERT INTO mst_level VALUES (38, 354, 1, 430);
INSERT INTO mst_level VALUES (39, 364, 1, 440);
INSERT INTO mst_level VALUES (40, 374, 2, 5);

-- mst_skill: cool_time in seconds; ids 1-3 are play skills, 4-6 score skills.
CREATE TABLE mst_skill (id INTEGER PRIMARY KEY, description TEXT NOT NULL, description_en TEXT NOT NULL, cool_time INTEGER NOT NULL);
INSERT INTO mst_skill VALUES (1, '開始時にボールが1個増える', 'One extra ball at the start', 10800);
INSERT INTO mst_skill VALUES (2, 'ハンマーを1回無料で使える', 'One free hammer', 21600);
INSERT INTO mst_skill VALUES (3, 'レインボーを1回無料で使える', 'One free rainbow', 21600);
INSERT INTO mst_skill VALUES (4, 'スコアが10%アップ', 'Score +10%', 7200);
INSERT INTO mst_skill VALUES (5, 'スコアが20%アップ', 'Score +20%', 14400);
INSERT INTO mst_skill VALUES (6, '獲得コインが10%アップ', 'Coins +10%', 10800);

-- mst_cat: one row per kind of dog; stage_no is the stage that brings it, -2 a dog sold for money.
CREATE TABLE mst_cat (image_id INTEGER PRIMARY KEY, stage_no INTEGER NOT NULL, skill_id INTEGER NOT NULL, skill_score_id INTEGER NOT NULL, description TEXT NOT NULL, description_en TEXT NOT NULL);
INSERT INTO mst_cat VALUES (1, 3, 1, 4, 'ステージ3をクリアすると仲間になるよ', 'Clear stage 3 to meet this dog');
INSERT INTO mst_cat VALUES (2, 6, 2, 5, 'ステージ6をクリアすると仲間になるよ', 'Clear stage 6 to meet this dog');
INSERT INTO mst_cat VALUES (3, 9, 3, 6, 'ステージ9をクリアすると仲間になるよ', 'Clear stage 9 to meet this dog');
INSERT INTO mst_cat VALUES (4, 12, 1, 4, 'ステージ12をクリアすると仲間になるよ', 'Clear stage 12 to meet this dog');
INSERT INTO mst_cat VALUES (5, 15, 2, 5, 'ステージ15をクリアすると仲間になるよ', 'Clear stage 15 to meet this dog');
INSERT INTO mst_cat VALUES (6, 18, 3, 6, 'ステージ18をクリアすると仲間になるよ', 'Clear stage 18 to meet this dog');
INSERT INTO mst_cat VALUES (7, 21, 1, 4, 'ステージ21をクリアすると仲間になるよ', 'Clear stage 21 to meet this dog');
INSERT INTO mst_cat VALUES (8, 24, 2, 5, 'ステージ24をクリアすると仲間になるよ', 'Clear stage 24 to meet this dog');
INSERT INTO mst_cat VALUES (9, 27, 3, 6, 'ステージ27をクリアすると仲間になるよ', 'Clear stage 27 to meet this dog');
INSERT INTO mst_cat VALUES (10, 30, 1, 4, 'ステージ30をクリアすると仲間になるよ', 'Clear stage 30 to meet this dog');
INSERT INTO mst_cat VALUES (11, 33, 2, 5, 'ステージ33をクリアすると仲間になるよ', 'Clear stage 33 to meet this dog');
INSERT INTO mst_cat VALUES (12, 36, 3, 6, 'ステージ36をクリアすると仲間になるよ', 'Clear stage 36 to meet this dog');
INSERT INTO mst_cat VALUES (13, 39, 1, 4, 'ステージ39をクリアすると仲間になるよ', 'Clear stage 39 to meet this dog');
INSERT INTO mst_cat VALUES (14, 42, 2, 5, 'ステージ42をクリアすると仲間になるよ', 'Clear stage 42 to meet this dog');
INSERT INTO mst_cat VALUES (15, 45, 3, 6, 'ステージ45をクリアすると仲間になるよ', 'Clear stage 45 to meet this dog');
INSERT INTO mst_cat VALUES (16, 48, 1, 4, 'ステージ48をクリアすると仲間になるよ', 'Clear stage 48 to meet this dog');
INSERT INTO mst_cat VALUES (17, 51, 2, 5, 'ステージ51をクリアすると仲間になるよ', 'Clear stage 51 to meet this dog');
INSERT INTO mst_cat VALUES (18, 54, 3, 6, 'ステージ54をクリアすると仲間になるよ', 'Clear stage 54 to meet this dog');
INSERT INTO mst_cat VALUES (19, 57, 1, 4, 'ステージ57をクリアすると仲間になるよ', 'Clear stage 57 to meet this dog');
INSERT INTO mst_cat VALUES (20, 60, 2, 5, 'ステージ60をクリアすると仲間になるよ', 'Clear stage 60 to meet this dog');
INSERT INTO mst_cat VALUES (21, 63, 3, 6, 'ステージ63をクリアすると仲間になるよ', 'Clear stage 63 to meet this dog');
INSERT INTO mst_cat VALUES (22, -2, 1, 4, 'ショップで迎えられるよ', 'Available in the shop');

-- mst_stage_coin: coins for a cleared stage by stars, the row with the highest stage_from not above the stage.
CREATE TABLE mst_stage_coin (stage_from INTEGER NOT NULL, star INTEGER NOT NULL, coin INTEGER NOT NULL, PRIMARY KEY (stage_from, star));
INSERT INTO mst_stage_coin VALUES (1, 1, 10);
INSERT INTO mst_stage_coin VALUES (1, 2, 20);
INSERT INTO mst_stage_coin VALUES (1, 3, 30);
INSERT INTO mst_stage_coin VALUES (21, 1, 15);
INSERT INTO mst_stage_coin VALUES (21, 2, 30);
INSERT INTO mst_stage_coin VALUES (21, 3, 45);
INSERT INTO mst_stage_coin VALUES (41, 1, 20);
INSERT INTO mst_stage_coin VALUES (41, 2, 40);
INSERT INTO mst_stage_coin VALUES (41, 3, 60);
