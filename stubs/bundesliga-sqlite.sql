-- Stand-in for the SQL Server database Bundesliga, which does not run on these machines.
-- Creates the four tables as the EF model of 003 maps them for SQLite and fills a small sample:
-- four clubs, the seasons 1994/1995 and 2023/2024, each with two played matchdays (holding one
-- unplayed match "-") and one unplayed matchday.
-- Usage: sqlite3 bundesliga.db < stubs/bundesliga-sqlite.sql

CREATE TABLE "Saison" (
    "Id" INTEGER NOT NULL CONSTRAINT "PK_Saison" PRIMARY KEY AUTOINCREMENT,
    "EndYear" INTEGER NOT NULL
);

CREATE TABLE "Verein" (
    "Id" INTEGER NOT NULL CONSTRAINT "PK_Verein" PRIMARY KEY,
    "Name" TEXT NOT NULL
);

CREATE TABLE "Spieltag" (
    "Id" INTEGER NOT NULL CONSTRAINT "PK_Spieltag" PRIMARY KEY AUTOINCREMENT,
    "Saison" INTEGER NOT NULL,
    "Nummer" INTEGER NOT NULL,
    "Datum" datetime NOT NULL,
    CONSTRAINT "FK_Saison_Id" FOREIGN KEY ("Saison") REFERENCES "Saison" ("Id") ON DELETE CASCADE
);

CREATE TABLE "Spiel" (
    "Id" INTEGER NOT NULL CONSTRAINT "PK_Spiel" PRIMARY KEY AUTOINCREMENT,
    "Saison" INTEGER NOT NULL,
    "Spieltag" INTEGER NOT NULL,
    "HeimVerein" INTEGER NOT NULL,
    "GastVerein" INTEGER NOT NULL,
    "HeimTore" TEXT NOT NULL,
    "GastTore" TEXT NOT NULL,
    CONSTRAINT "FK3427084C618E2FE4" FOREIGN KEY ("Saison") REFERENCES "Saison" ("Id") ON DELETE CASCADE,
    CONSTRAINT "FK__Spiel__GastVerei__0A9D95DB" FOREIGN KEY ("GastVerein") REFERENCES "Verein" ("Id"),
    CONSTRAINT "FK__Spiel__HeimVerei__09A971A2" FOREIGN KEY ("HeimVerein") REFERENCES "Verein" ("Id"),
    CONSTRAINT "FK__Spiel__Spieltag__0C85DE4D" FOREIGN KEY ("Spieltag") REFERENCES "Spieltag" ("Id") ON DELETE CASCADE
);

CREATE INDEX "IX_Spiel_GastVerein" ON "Spiel" ("GastVerein");
CREATE INDEX "IX_Spiel_HeimVerein" ON "Spiel" ("HeimVerein");
CREATE INDEX "IX_Spiel_Saison" ON "Spiel" ("Saison");
CREATE INDEX "IX_Spiel_Spieltag" ON "Spiel" ("Spieltag");
CREATE INDEX "IX_Spieltag_Saison" ON "Spieltag" ("Saison");

INSERT INTO "Verein" ("Id", "Name") VALUES
    (1, 'Hamburger SV'),
    (4, 'Borussia Dortmund'),
    (9, 'FC Bayern München'),
    (12, 'Werder Bremen');

INSERT INTO "Saison" ("Id", "EndYear") VALUES (1, 1995), (2, 2024);

INSERT INTO "Spieltag" ("Id", "Saison", "Nummer", "Datum") VALUES
    (1, 1, 1, '1994-08-20 15:30:00'),
    (2, 1, 2, '1994-08-27 15:30:00'),
    (3, 1, 3, '1994-09-03 15:30:00'),
    (4, 2, 1, '2023-08-18 20:30:00'),
    (5, 2, 2, '2023-08-26 15:30:00'),
    (6, 2, 3, '2023-09-02 15:30:00');

INSERT INTO "Spiel" ("Saison", "Spieltag", "HeimVerein", "GastVerein", "HeimTore", "GastTore") VALUES
    (1, 1, 9, 4, '2', '1'),
    (1, 1, 12, 1, '1', '1'),
    (1, 2, 4, 12, '3', '0'),
    (1, 2, 1, 9, '-', '-'),
    (1, 3, 9, 12, '-', '-'),
    (1, 3, 4, 1, '-', '-'),
    (2, 4, 12, 9, '0', '4'),
    (2, 4, 4, 1, '1', '0'),
    (2, 5, 9, 4, '1', '1'),
    (2, 5, 1, 12, '-', '-'),
    (2, 6, 9, 1, '-', '-'),
    (2, 6, 12, 4, '-', '-');
